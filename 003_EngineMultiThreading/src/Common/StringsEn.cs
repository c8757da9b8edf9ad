namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Stand-in for the string table in which the shipped build hid its own strings. The table is
	/// not decoded or rebuilt here: it holds no entries and every id reads as null.
	/// </summary>
	internal static class StringsEn
	{
		public static string Get(int id)
		{
			return null;
		}
	}
}
