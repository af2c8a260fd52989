namespace Clone.Core.App.Backend
{
    /// <summary>The HTTP method of an <see cref="HttpRequestEx"/>.</summary>
    public enum HttpMethodKind
    {
        Get,
        Post
    }

    /// <summary>A backend that can send a request with a method and a form.</summary>
    public interface IHttpBackendEx
    {
        HttpResponse Send(HttpRequestEx request);
    }
}
