// Stand-ins for the game's analytics (TKDTManager), share (UmengManager) and video ad
// (TJVungleManager) services: each prints what it was asked to do and nothing more.
using System;

public class TKDTManager
{
    public static void RoleEvent(string role) { Console.WriteLine("analytics: role event " + role); }
}

public class UmengManager
{
    public static UmengManager Instance = new UmengManager();

    public void Share() { Console.WriteLine("share: Share"); }

    public void ShareF() { Console.WriteLine("share: ShareF"); }
}

public class TJVungleManager
{
    public static void PlayAd(int id) { Console.WriteLine("ad: play " + id); }
}
