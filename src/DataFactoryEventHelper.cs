using System;

/// <summary>
/// Listeners told of every DataFactory save that asks for it.
/// </summary>
public static class DataFactoryEventHelper
{
    private static Action s_onSave;

    public static void AddListenerOnSave(Action a_listener)
    {
        s_onSave += a_listener;
    }

    internal static void RaiseOnSave()
    {
        if (s_onSave != null)
        {
            s_onSave();
        }
    }
}
