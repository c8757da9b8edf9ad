/*
 * Declares P/Invoke entry points for the sqlite3 C API and a few kernel32 heap functions, plus
 * helpers that move strings between .NET and zero-terminated UTF-8 buffers. StringToPointerUTF8
 * allocates on the process heap and the caller must release the pointer with FreePointerUTF8.
 * PointerUTF8ToString reads buffers that SQLite returns, such as column text, column names and
 * error messages, using lstrlen for their byte length. The processHeap handle is set once and used
 * by both allocation and release, so they always work on the same heap.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Engine.MultiThreading.SQLite
{
	internal class SQLiteImports
	{
		/// <summary>
		/// Process heap handle, read once and used by both HeapAlloc and HeapFree, so a buffer is
		/// freed on the heap it came from.
		/// </summary>
		private static global::System.IntPtr processHeap;

		/// <summary>
		/// The static constructor runs before any member is first used, so processHeap is set
		/// before the first allocation.
		/// </summary>
		static SQLiteImports()
		{
			global::Engine.MultiThreading.SQLite.SQLiteImports.processHeap = GetProcessHeap();
		}

		[DllImport("kernel32", EntryPoint = "HeapAlloc")]
		private static extern global::System.IntPtr HeapAlloc(global::System.IntPtr heap, uint flags, uint bytes);

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why a free failed.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "HeapFree", SetLastError = true)]
		private static extern bool HeapFree(global::System.IntPtr heap, uint flags, global::System.IntPtr block);

		[DllImport("kernel32", EntryPoint = "GetProcessHeap")]
		private static extern global::System.IntPtr GetProcessHeap();

		/// <summary>
		/// Declared without a CharSet, so DllImport uses its Ansi default and resolves the call to
		/// the byte-counting lstrlenA.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "lstrlen")]
		private static extern int lstrlen(global::System.IntPtr str);

		/// <summary>
		/// Cdecl matches how sqlite3 exports its functions; handle here is the connection opened by
		/// sqlite3_open.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_close(global::System.IntPtr handle);

		/// <summary>
		/// The column_* functions number result columns from 0, unlike the bind functions; the
		/// blob's length comes from sqlite3_column_bytes, called after this.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr sqlite3_column_blob(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_bytes(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_count(global::System.IntPtr handle);

		/// <summary>
		/// The name comes back as a UTF-8 pointer owned by SQLite; read it with PointerUTF8ToString
		/// and do not free it.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr sqlite3_column_name(global::System.IntPtr handle, int columnindex);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double sqlite3_column_double(global::System.IntPtr handle, int colNum);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_int(global::System.IntPtr handle, int colNum);

		/// <summary>
		/// The text comes back as a UTF-8 pointer owned by the statement, valid only until the next
		/// step or finalize; copy it with PointerUTF8ToString.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi)]
		public static extern global::System.IntPtr sqlite3_column_text(global::System.IntPtr handle, int colNum);

		/// <summary>
		/// Returns SQLite's type codes: 1 integer, 2 float, 3 text, 4 blob, 5 null.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_column_type(global::System.IntPtr handle, int colNum);

		/// <summary>
		/// stmt is a UTF-8 pointer; a zero funptr runs the SQL without a per-row callback.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_exec(global::System.IntPtr handle, global::System.IntPtr stmt, global::System.IntPtr funptr, global::System.IntPtr unused2, out global::System.Text.StringBuilder errMsg);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_last_insert_rowid(global::System.IntPtr handle);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_finalize(global::System.IntPtr handle);

		/// <summary>
		/// name is a zero-terminated UTF-8 path, for example from StringToPointerUTF8; 0 means
		/// success.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_open(global::System.IntPtr name, out global::System.IntPtr handle);

		/// <summary>
		/// nByte -1 reads zSql up to its terminator; a zero pzTail ignores any text after the first
		/// statement; the statement must be finalized.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_prepare_v2(global::System.IntPtr handle, global::System.IntPtr zSql, int nByte, out global::System.IntPtr ppStmpt, global::System.IntPtr pzTail);

		/// <summary>
		/// Returns 100 while a row is ready for the column_* calls and 101 once the results are
		/// exhausted.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_step(global::System.IntPtr handle);

		/// <summary>
		/// Parameter binding: indexes start at 1. A destructor of -1 (SQLITE_TRANSIENT) makes SQLite
		/// copy the text, so the caller may free its pointer right after the call.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_bind_int(global::System.IntPtr handle, int index, int value);

		/// <summary>
		/// nByte -1 binds the text up to its zero terminator.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_bind_text(global::System.IntPtr handle, int index, global::System.IntPtr value, int nByte, global::System.IntPtr destructor);

		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_bind_null(global::System.IntPtr handle, int index);

		/// <summary>
		/// Answers 0 while a transaction is open on the connection.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int sqlite3_get_autocommit(global::System.IntPtr handle);

		/// <summary>
		/// The message belongs to the connection and must not be freed by the caller.
		/// </summary>
		[DllImport("sqlite3.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr sqlite3_errmsg(global::System.IntPtr handle);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::System.IntPtr StringToPointerUTF8(string str)
		{
			// HEAP_ZERO_MEMORY (8) leaves the byte after the text at zero, which terminates it.
			byte[] bytes = global::System.Text.Encoding.UTF8.GetBytes(str);
			// One extra byte for the terminator: "é" encodes to 2 bytes, so 3 are allocated.
			global::System.IntPtr ptr = HeapAlloc(processHeap, 8, (uint)bytes.Length + 1);
			// Copies only the encoded bytes, so the zeroed last byte stays the terminator.
			global::System.Runtime.InteropServices.Marshal.Copy(bytes, 0, ptr, bytes.Length);
			return ptr;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string PointerUTF8ToString(global::System.IntPtr ptr)
		{
			// A null pointer, such as a NULL column, gives a null string rather than an empty one.
			if (ptr == global::System.IntPtr.Zero)
			{
				return null;
			}
			// The length is in bytes, so multi-byte characters decode whole: a 2-byte "é" becomes
			// one char.
			byte[] bytes = new byte[GetPointerLength(ptr)];
			global::System.Runtime.InteropServices.Marshal.Copy(ptr, bytes, 0, bytes.Length);
			return global::System.Text.Encoding.UTF8.GetString(bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FreePointerUTF8(global::System.IntPtr ptr)
		{
			// Pointers from StringToPointerUTF8 only; SQLite-owned pointers are not freed here.
			HeapFree(processHeap, 0, ptr);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetPointerLength(global::System.IntPtr ptr)
		{
			// lstrlen counts bytes up to the terminating zero, not characters.
			return lstrlen(ptr);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SQLiteImports()
		{
		}
	}
}
