/// <summary>
/// Static events that other code subscribes to. Each Trigger method raises its event only when a
/// handler is attached. CheckRoleLock passes a role id to its handlers.
/// </summary>
public static class GameEventManager {

    public delegate void GameEvent();
    public delegate void RoleEvent(int id);

    public static event GameEvent GameStart, CheckCamera;
    public static event RoleEvent CheckRoleLock;

    public static void TriggerGameStart()
    {
        if (GameStart != null)
        {
            GameStart();
        }
    }

    public static void TriggerCheckCamera()
    {
        if (CheckCamera != null)
        {
            CheckCamera();
        }
    }

    public static void TriggerCheckRoleLock(int id)
    {
        if (CheckRoleLock != null)
        {
            CheckRoleLock(id);
        }
    }
}
