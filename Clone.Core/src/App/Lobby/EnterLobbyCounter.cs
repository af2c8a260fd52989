namespace Clone.Core.App.Lobby
{
    // Counts lobby enters; the first real enter reads 1.
    public sealed class EnterLobbyCounter
    {
        private int mCount;

        public int Count
        {
            get
            {
                return mCount;
            }
        }

        public void Add()
        {
            // The counter starts at 0 and has no reset, so Count is 1 after the first Add.
            mCount++;
        }
    }
}
