using System.Collections.Generic;

/// <summary>
/// Passes UI messages, with their data, to every handler subscribed to them.
/// </summary>
public class UIMessageManager
{
    public delegate void UIMessageHandler(params object[] a_data);

    private Dictionary<UIMessages, UIMessageHandler> m_handlers = new Dictionary<UIMessages, UIMessageHandler>();

    public void Subscribe(UIMessages a_message, UIMessageHandler a_handler)
    {
        UIMessageHandler handlers;
        m_handlers.TryGetValue(a_message, out handlers);
        m_handlers[a_message] = handlers + a_handler;
    }

    public void Send(UIMessages a_message, params object[] a_data)
    {
        UIMessageHandler handlers;
        if (m_handlers.TryGetValue(a_message, out handlers))
        {
            handlers(a_data);
        }
    }
}
