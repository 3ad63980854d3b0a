/*
 * Boot step that starts every helper's config load and then checks once per frame until each
 * reports IsConfigReady, after which it marks boot finished. The check stops at the first helper
 * that isn't ready. Because the yield comes before the loop test, boot finishes at least one frame
 * after the last helper is ready. ForceFinishBoot stops the check and finishes boot early.
 */
using System.Collections;

using System.Collections.Generic;
using PriraRen.NetworkManager;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Argo;
using UnityEngine;

public class GameConfigManager : AbstractBootInstance
{
    [SerializeField]
    private List<AbstractGameConfigHelper> m_gameConfigHelpers;
    public static GameConfigManager Instance;

    private Coroutine m_checkForConfigReady;

    public override void Init()
    {
        // Set before any load starts, because a helper's download callback reads
        // Instance.IsBootFinished.
        Instance = this;

        foreach (AbstractGameConfigHelper gameConfigHelper in m_gameConfigHelpers)
        {
            gameConfigHelper.LoadConfigData();
        }

        m_checkForConfigReady = StartCoroutine(CheckForConfigReady());
    }

    private IEnumerator CheckForConfigReady()
    {
        bool allConfigReady = false;
        do
        {
            foreach (AbstractGameConfigHelper gameConfigHelper in m_gameConfigHelpers)
            {
                if (!gameConfigHelper.IsConfigReady)
                {
                    allConfigReady = false;
                    break;
                }
                else
                {
                    allConfigReady = true;
                }
            }

            yield return null;
        } while (!allConfigReady);

        IsBootFinished = true;
    }

    public override void ForceFinishBoot()
    {
        //boot has not finished so still loading config files, stop the coroutine
        StopCoroutine(m_checkForConfigReady);
        // Helpers that finish downloading after this point see boot as finished and don't save
        // their data.
        IsBootFinished = true;
    }
}
