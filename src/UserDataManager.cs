/// <summary>
/// Loads and saves the player's profile.
/// </summary>
public class UserDataManager
{
	private const string USER_DATA_NAME = "UserProfileData";

	private DataFactory<UserProfileData> m_userDataFactory;
	private UserProfileData m_userData;

	public UserProfileData UserData { get { return m_userData; } }

	public UserDataManager()
	{
		m_userDataFactory = new DataFactory<UserProfileData>(USER_DATA_NAME);
		m_userData = m_userDataFactory.Data;
	}

	public void SetData(UserProfileData a_userData)
	{
		m_userData = a_userData;
	}

	public void Save(bool a_notifyListeners)
	{
		m_userDataFactory.Save(USER_DATA_NAME, m_userData, a_notifyListeners);
	}
}
