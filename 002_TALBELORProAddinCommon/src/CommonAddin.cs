/*
 * Abstract base class for addins that turn an input file into a result file. ParseInputFile first
 * checks that InputFile is set. It then confirms the file exists, sets OutputFile to a path beside
 * it and empties that file to prove it can be written. Finally it reads the whole input as text
 * and passes it to the subclass's ParseInputData. Writing the results is left to the subclass's
 * SaveResultsData, which can rely on OutputFile once parsing has run.
 */
using System;
using System.IO;
using TALBELORPro.Addin.Common.Model.Abstract;

namespace TALBELORPro.Addin.Common
{
    public abstract class CommonAddin
    {
        private string workingDirectory = string.Empty;

        public abstract string AddinName { get; }

        public abstract string AddinDescription { get; }

        public string InputFile { get; set; }

        public string OutputFile { get; set; }

        public ISearchEngineUrlEmitter UrlEmitter { get; protected set; }

        /// <summary>
        /// Method that loads and parses all required data from input file.
        /// </summary>
        public void ParseInputFile()
        {
            if (string.IsNullOrEmpty(InputFile))
            {
                throw new Exception("Input file is not set");
            }

            // This runs before the read so that a missing input file fails with a clear message
            // and OutputFile is already set when ParseInputData runs.
            SetWorkingDirectoryAndOutputFile();

            string inputText = File.ReadAllText(InputFile);

            ParseInputData(inputText);
        }

        public abstract void ParseInputData(string text);

        public abstract void SaveResultsData();

        public override string ToString()
        {
            return this.AddinDescription;
        }

        private void SetWorkingDirectoryAndOutputFile()
        {
            var input = new FileInfo(InputFile);

            if (!input.Exists)
            {
                throw new Exception(string.Format("File does not exsit: {0}", InputFile));
            }

            workingDirectory = input.DirectoryName;

            // Example: "data.txt" becomes "data.Result.txt" in the same folder.
            OutputFile = Path.Combine(workingDirectory, string.Format("{0}.Result{1}", Path.GetFileNameWithoutExtension(input.Name), input.Extension));

            // check if this file can be written

            try
            {
                // This creates the result file or truncates it, so any earlier result in that file
                // is lost on every parse.
                File.WriteAllText(OutputFile, string.Empty);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("File cannot be written: {0}\r\n. Error: {1}", OutputFile, e.Message));
            }
        }
    }
}
