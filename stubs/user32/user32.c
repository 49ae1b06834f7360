/*
 * Stand-in for the five Win32 caret calls of HexEditControl (user32.dll), built as libuser32.so.
 * Mono's Windows Forms has no Win32 caret: each call does nothing and returns TRUE.
 */
int CreateCaret(void *hWnd, void *hBitmap, int nWidth, int nHeight) { return 1; }
int ShowCaret(void *hWnd) { return 1; }
int HideCaret(void *hWnd) { return 1; }
int SetCaretPos(int x, int y) { return 1; }
int DestroyCaret(void) { return 1; }
