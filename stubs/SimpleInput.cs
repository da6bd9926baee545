// Stand-in for the SimpleInput asset (on-screen joystick and buttons): the input device, here the
// start in example/, holds the axes and makes the presses.
using System.Collections.Generic;

public static class SimpleInput
{
    public static readonly Dictionary<string, float> Axes = new();
    static readonly Dictionary<string, int> presses = new();

    public static void Press(string button) => presses[button] = presses.GetValueOrDefault(button) + 1;
    public static float GetAxis(string axis) => Axes.GetValueOrDefault(axis);

    // True once for each press the device made.
    public static bool GetButtonDown(string button) => presses.GetValueOrDefault(button) > 0 && presses[button]-- > 0;
}
