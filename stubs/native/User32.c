/*
 * Stand-in for the Windows library User32.dll (not to be had under Mono): SendMessage only, as the
 * network groups dialog calls it for a list-view hit test (LVM_SUBITEMHITTEST). No window here answers
 * Windows messages, so every message gets -1 ("no hit"): the dialog then works through its checkboxes.
 */
int SendMessage(void *hWnd, int msg, int wParam, void *lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return -1;
}
