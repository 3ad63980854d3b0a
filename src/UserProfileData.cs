using System;
using Normeno.SDK.Argo.Models;

/// <summary>
/// The player's profile: best score and the current daily cat deal.
/// </summary>
[Serializable]
public class UserProfileData : BaseModel
{
	public int m_highScore;
	public DailyCatOfferDetails m_currentDailyCatOffer = new DailyCatOfferDetails();

	public UserProfileData Clone()
	{
		return Clone<UserProfileData>();
	}
}
