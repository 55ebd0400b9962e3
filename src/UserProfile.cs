/// <summary>
/// The player's profile: the tank they have equipped and their stats.
/// </summary>
public class UserProfile
{
	public class UserStats
	{
		public int Battles;
	}

	public TankData.Item EquippedTank;

	public UserStats Stats = new UserStats();
}
