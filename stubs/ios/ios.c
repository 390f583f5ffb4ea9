/* Stand-in for the iOS host app's __Internal functions that GameManager imports with
 * DllImport("__Internal"): each prints its call to standard output, as "ios: NAME(ARG)". */
#include <stdio.h>

static const char *arg(const char *s)
{
	return s ? s : "";
}

void _Send(const char *d)
{
	printf("ios: _Send(%s)\n", arg(d));
	fflush(stdout);
}

void unityGetEnterOrExit(void)
{
	printf("ios: unityGetEnterOrExit()\n");
	fflush(stdout);
}

void unitySetEnterOrExit(const char *value)
{
	printf("ios: unitySetEnterOrExit(%s)\n", arg(value));
	fflush(stdout);
}
