using DalmeTor.StartUp;
using PriraRen.Skeleton.Argo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void GameBootsInOrderAndSyncs() { Isolated.Run(typeof(BootTests), nameof(GameBoots)); }

		public static void GameBoots()
		{
			Play.Scene("game");
			GCStartUpManager startup = Object.FindObjectOfType<GCStartUpManager>();

			Play.Until(() => startup.StartupFinished, 60, "startup");

			Assert.Equal(ArgoManager.ConnectionState.USER_SYNCED, ArgoManager.Instance.CurrentConnectionState);
			Assert.True(Play.Logs.Has("init RemoteConfigManager"));
			Assert.True(Play.Logs.Has("startup finished"));
		}
	}
}
