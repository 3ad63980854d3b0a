/*
 * Plain data holder with public fields for a notification's title, body, fire time, callback
 * action string and integer ID.
 */
using Normeno.SDK.Argo.Models;
using PriraRen.Skeleton.Argo;
using IxvoVia.DeepLinking;
using ZALVOTEC.Models;
using DalmeTor.StartUp;
using UnityEngine;

public class DalmeTorNotification
{
    public string m_title;
    public string m_body;
    public System.DateTime m_fireDateTime;
    public string m_callbackAction;
    public int m_notificationID;
}
