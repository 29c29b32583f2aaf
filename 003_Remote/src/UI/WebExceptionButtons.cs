/*
 * Flag values for error dialog buttons; they are powers of two so they can be combined.
 */
using System;

namespace UI
{
    [Flags]
    public enum WebExceptionButtons
    {
        Close = 1,
        Retry = 2,
        Logout = 4,
        Quit = 8
    }
}
