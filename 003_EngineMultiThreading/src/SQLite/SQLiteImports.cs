using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Engine.MultiThreading.SQLite
{
	internal class SQLiteImports
	{
		/// <summary>
		/// Looked up once in the static constructor and reused for every HeapAlloc and HeapFree, so
		/// blocks are always freed on the same heap they came from.
		/// </summary>
		private static global::System.IntPtr processHeap;

		/// <summary>
		/// Runs before any member is used, so processHeap is set before the first allocation.
		/// </summary>
		static SQLiteImports()
		{
			global::Engine.MultiThreading.SQLite.SQLiteImports.processHeap = GetProcessHeap();
		}

		[DllImport("kernel32", EntryPoint = "HeapAlloc")]
		private static extern global::System.IntPtr HeapAlloc(global::System.IntPtr heap, uint flags, uint bytes);

		[DllImport("kernel32.dll", EntryPoint = "HeapFree", SetLastError = true)]
		private static extern bool HeapFree(global::System.IntPtr heap, uint flags, global::System.IntPtr block);

		[DllImport("kernel32", EntryPoint = "GetProcessHeap")]
		private static extern global::System.IntPtr GetProcessHeap();

		[DllImport("kernel32", EntryPoint = "lstrlen")]
		private static extern int lstrlen(global::System.IntPtr str);

		/// <summary>
		/// The SQLite entry points use the cdecl convention. Without the explicit
		/// CallingConvention, the default stdcall marshalling would leave the stack unbalanced
		/// after each call.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_close(global::System.IntPtr handle);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr sqlite3_column_blob(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_bytes(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_count(global::System.IntPtr handle);

		/// <summary>
		/// The name pointer belongs to the statement and must not be freed by the caller.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr sqlite3_column_name(global::System.IntPtr handle, int columnindex);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double sqlite3_column_double(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_int(global::System.IntPtr handle, int colNum);

		/// <summary>
		/// The pointer returned here is owned by SQLite and stays valid only until the next step,
		/// reset or finalize on the same statement. Copy the text out before that.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi)]
		public static extern global::System.IntPtr sqlite3_column_text(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_type(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_exec(global::System.IntPtr handle, global::System.IntPtr stmt, global::System.IntPtr funptr, global::System.IntPtr unused2, out global::System.Text.StringBuilder errMsg);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_last_insert_rowid(global::System.IntPtr handle);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_finalize(global::System.IntPtr handle);

		/// <summary>
		/// SQLite reads the file name as UTF-8, so the pointer should come from a UTF-8 conversion
		/// rather than an ANSI one.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_open(global::System.IntPtr name, out global::System.IntPtr handle);

		/// <summary>
		/// A negative nByte makes SQLite read the statement up to its terminating zero. Pass the
		/// statement out through sqlite3_finalize once it is no longer needed.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_prepare_v2(global::System.IntPtr handle, global::System.IntPtr zSql, int nByte, out global::System.IntPtr ppStmpt, global::System.IntPtr pzTail);

		/// <summary>
		/// sqlite3_step is called repeatedly on one prepared statement, one call per result row.
		/// Column reads are only meaningful between a row-returning step and the next step.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_step(global::System.IntPtr handle);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::System.IntPtr StringToPointerUTF8(string str)
		{
			return global::System.IntPtr.Zero;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string PointerUTF8ToString(global::System.IntPtr ptr)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FreePointerUTF8(global::System.IntPtr ptr)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetPointerLength(global::System.IntPtr ptr)
		{
			return default(int);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SQLiteImports()
		{
		}
	}
}
