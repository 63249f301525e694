/*
 * Sets one part of a position or colour by copying the struct, changing the part and assigning the
 * copy back.
 */
using UnityEngine;

public static class DateSetting {

    public static void SetLocalPositionY(Transform t, float y)
    {
        Vector3 p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    public static void SetColorA(Material m, float a)
    {
        Color c = m.color;
        c.a = a;
        m.color = c;
    }
}
