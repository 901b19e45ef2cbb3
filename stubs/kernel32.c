/* Stand-in for the two kernel32 performance counter calls that Tron.Timer imports: a
   monotonic clock in nanoseconds, built into libkernel32.so beside the assemblies. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceFrequency(int64_t *frequency)
{
	*frequency = 1000000000;
	return 1;
}

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec now;
	if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
		return 0;
	*count = (int64_t)now.tv_sec * 1000000000 + now.tv_nsec;
	return 1;
}
