/* Stand-in for the Pocket PC's kernel library coredll, a device that the desktop does not have:
   only the functions PocketStreamer calls. CreateProcess and FindWindow write what they were
   asked to standard error; no process is started and no window is found. */
#include <stdio.h>

int CreateProcess(const char *imageName, const char *cmdLine, void *processAttributes,
                  void *threadAttributes, int inheritHandles, int creationFlags,
                  void *environment, void *currentDir, void *startupInfo, void *processInfo)
{
	fprintf(stderr, "coredll: CreateProcess %s %s\n", imageName, cmdLine ? cmdLine : "");
	return 1;
}

void *FindWindow(const char *className, const char *windowName)
{
	fprintf(stderr, "coredll: FindWindow %s\n", windowName ? windowName : "");
	return 0;
}

int SetForegroundWindow(void *window)
{
	return 1;
}

int DestroyWindow(void *window)
{
	return 1;
}

int GetLastError(void)
{
	return 0;
}

int WaitForSingleObject(void *handle, int wait)
{
	return 0;
}
