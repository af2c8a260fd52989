namespace Clone.Core.App.SpinText
{
	/// <summary>
	/// One chat-channel notice frame, as shown in a banner.
	/// </summary>
	public sealed class ChatChannelMsg
	{
		/// <summary>Notice class the client routes to a banner.</summary>
		public int iNoticeType;

		/// <summary>Display user id the head icon resolves from.</summary>
		public long iUserID;

		/// <summary>Award type: 7 lucky spin / 21 BINGO / 20 buy gold.</summary>
		public int iAwardType;

		/// <summary>Head icon id.</summary>
		public int iHeadIconID;

		/// <summary>Game id rendered into the blurb.</summary>
		public int iGame;

		/// <summary>VIP exp.</summary>
		public long iVipExp;

		/// <summary>Free-BINGO prop number (≤0 falls through to iAwardType strings).</summary>
		public long iPropNum;

		/// <summary>Buy-gold refund (>0 shows the refund line).</summary>
		public long llBackJQ;

		/// <summary>Reward raw amount.</summary>
		public long awardNum;

		/// <summary>VIP exp obtained this play.</summary>
		public long llPlayVipExp;

		/// <summary>Rank suffix.</summary>
		public int rank;

		/// <summary>Icon URL string.</summary>
		public string szIconURL = "";

		/// <summary>Display name.</summary>
		public string szUserName = "";

		/// <summary>Sex for the head icon (1 male / 2 female).</summary>
		public int iSexType = 1;
	}
}
