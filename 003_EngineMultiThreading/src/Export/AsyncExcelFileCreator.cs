using System;

namespace Engine.MultiThreading.Export
{
	/// <summary>
	/// Writes merged result rows to an .xlsx file.
	/// </summary>
	public class AsyncExcelFileCreator
	{
	}
}
