/* Stand-in for a device driver module (the device is not here): plays the device script whose
 * path is the option given to dd_init. */
#include "script.h"

int dd_init(const char *opt) { return script_open(opt); }

void dd_update(float deltaTime) { script_step(); }

void dd_release(void) { script_close(); }

const char *dd_deviceName(void) { return "ScriptDevice"; }

int dd_inputSize(void) { return s_inputCount; }

InputData *dd_getInput(const char *name)
{
    Input *in = find_input(name);
    return in ? &in->data : NULL;
}

InputData *dd_getIndexInput(int index)
{
    return index >= 0 && index < s_inputCount ? &s_inputs[index].data : NULL;
}

const char *dd_getIndexInputName(int index)
{
    return index >= 0 && index < s_inputCount ? s_inputs[index].name : NULL;
}
