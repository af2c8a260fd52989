namespace Clone.Core.App.Backend
{
    /// <summary>
    /// A handler's refusal: MockHttpBackend answers it as {"ret":Ret,"msg":Msg}.
    /// </summary>
    public sealed class MockEndpointError
    {
        public MockEndpointError(int ret, string msg)
        {
            Ret = ret;
            Msg = msg;
        }

        public int Ret { get; }

        public string Msg { get; }
    }
}
