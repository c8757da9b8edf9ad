using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Engine.MultiThreading.Export
{
	/// <summary>
	/// Writes merged result rows to an .xlsx file. Rows are queued by AddRow and written, as
	/// text cells of one sheet, by a background task; Dispose waits for it and closes the file.
	/// </summary>
	public class AsyncExcelFileCreator : IDisposable
	{
		private readonly BlockingCollection<string[]> rows = new BlockingCollection<string[]>();

		private readonly System.Threading.Tasks.Task writing;

		public AsyncExcelFileCreator(string fileName)
		{
			writing = System.Threading.Tasks.Task.Run(() => Write(fileName));
		}

		public void AddRow(IEnumerable<string> values)
		{
			rows.Add(values.ToArray());
		}

		/// <summary>
		/// Throws the writing task's error, if it had one.
		/// </summary>
		public void Dispose()
		{
			rows.CompleteAdding();
			writing.GetAwaiter().GetResult();
		}

		private void Write(string fileName)
		{
			using (var document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
			{
				var workbookPart = document.AddWorkbookPart();
				var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
				using (var writer = OpenXmlWriter.Create(worksheetPart))
				{
					writer.WriteStartElement(new Worksheet());
					writer.WriteStartElement(new SheetData());
					foreach (var values in rows.GetConsumingEnumerable())
					{
						writer.WriteStartElement(new Row());
						foreach (var value in values)
						{
							writer.WriteElement(new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(value)) });
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				workbookPart.Workbook = new Workbook(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Sheet1" }));
			}
		}
	}
}
