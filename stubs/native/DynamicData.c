/* Stand-in for the native DynamicData library: keeps the values it is given. */
static int s_stereo, s_editor, s_width, s_height;

void SetStereo(int stereo) { s_stereo = stereo; }
int IsStereo(void) { return s_stereo; }
void SetEditor(int editor) { s_editor = editor; }
int IsEditor(void) { return s_editor; }
void SetWindowsSize(int width, int height) { s_width = width; s_height = height; }
