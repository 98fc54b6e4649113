/* Stand-in for the native zenderiaPInvoke receiver (the device is not here): plays the device
 * script named by the environment variable ZENDERIA_DEVICE_SCRIPT. */
#include "script.h"

void Init(void) { script_open(getenv("ZENDERIA_DEVICE_SCRIPT")); }

void Update(int clock) { script_step(); }

void Release(void) { script_close(); }

int GetInputLength(const char *input)
{
    Input *in = find_input(input);
    return in ? in->data.channel : 0;
}

int GetInput(const char *input, int len, float *out_data)
{
    Input *in = find_input(input);
    if (!in)
        return 0;
    memcpy(out_data, in->values, sizeof(float) * (len < in->data.channel ? len : in->data.channel));
    return 1;
}
