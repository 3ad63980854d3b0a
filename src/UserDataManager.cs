public class UserDataManager
{
	private DataFactory<UserProfileData> m_userDataFactory = new DataFactory<UserProfileData>("UserProfileData");

	public UserProfileData UserData { get { return m_userDataFactory.Data; } }

	public void SetData(UserProfileData a_userData)
	{
		m_userDataFactory.Data = a_userData;
	}

	public void Save(bool a_notifyListeners)
	{
		m_userDataFactory.Save(a_notifyListeners);
	}
}
