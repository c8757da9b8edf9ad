/* Stand-in for the four Windows kernel32 calls that SQLiteImports declares (HeapAlloc,
 * HeapFree, GetProcessHeap, lstrlen), which do not exist off Windows. Built with gcc into
 * libkernel32.so beside the assemblies (kernel32.targets); Mono finds it there. */
#include <stdlib.h>
#include <string.h>

#define HEAP_ZERO_MEMORY 0x00000008

static int process_heap;

void *GetProcessHeap(void)
{
	return &process_heap;
}

void *HeapAlloc(void *heap, unsigned int flags, unsigned int bytes)
{
	return (flags & HEAP_ZERO_MEMORY) ? calloc(1, bytes ? bytes : 1) : malloc(bytes ? bytes : 1);
}

int HeapFree(void *heap, unsigned int flags, void *block)
{
	free(block);
	return 1;
}

int lstrlen(const char *str)
{
	return str ? (int)strlen(str) : 0;
}
