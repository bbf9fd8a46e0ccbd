// Stand-in for the game's own server: one score board entry.
namespace GameServer
{
	public class GameServerScore
	{
		public readonly string userId;
		public readonly int score;
		public readonly int subScore;

		public GameServerScore (string userId, int score, int subScore)
		{
			this.userId = userId;
			this.score = score;
			this.subScore = subScore;
		}
	}
}
