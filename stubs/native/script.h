/* Stand-in for the tracked hand controller (no device here): plays a device script, one line a
 * frame. "<input> <v0> <v1> ..." sets that input's values, an empty line changes nothing. The
 * inputs and their channel counts are those the script names; every value starts at 0. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_INPUTS 16
#define MAX_CHANNELS 32

typedef struct { int channel; float *datas; } InputData;
typedef struct { char name[64]; float values[MAX_CHANNELS]; InputData data; } Input;

static Input s_inputs[MAX_INPUTS];
static int s_inputCount;
static FILE *s_script;

static Input *find_input(const char *name)
{
    for (int i = 0; i < s_inputCount; i++)
        if (strcmp(s_inputs[i].name, name) == 0)
            return &s_inputs[i];
    return NULL;
}

/* With declare set, the line only names its input and grows its channel count. */
static void apply_line(char *line, int declare)
{
    char *name = strtok(line, " \t\r\n");
    if (!name)
        return;
    Input *in = find_input(name);
    if (!in) {
        if (!declare || s_inputCount == MAX_INPUTS)
            return;
        in = &s_inputs[s_inputCount++];
        memset(in, 0, sizeof *in);
        strncpy(in->name, name, sizeof in->name - 1);
        in->data.datas = in->values;
    }
    int n = 0;
    for (char *v = strtok(NULL, " \t\r\n"); v && n < MAX_CHANNELS; v = strtok(NULL, " \t\r\n"), n++)
        if (!declare)
            in->values[n] = strtof(v, NULL);
    if (declare && n > in->data.channel)
        in->data.channel = n;
}

static void script_close(void)
{
    if (s_script)
        fclose(s_script);
    s_script = NULL;
    s_inputCount = 0;
}

static int script_open(const char *path)
{
    char line[1024];
    script_close();
    if (!path || !(s_script = fopen(path, "r")))
        return -1;
    while (fgets(line, sizeof line, s_script))
        apply_line(line, 1);
    rewind(s_script);
    return 0;
}

/* Applies the script's next line; past its end nothing changes. */
static void script_step(void)
{
    char line[1024];
    if (s_script && fgets(line, sizeof line, s_script))
        apply_line(line, 0);
}
