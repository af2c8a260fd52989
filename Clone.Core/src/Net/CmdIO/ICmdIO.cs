/*
 * Command IO control: start, stop, retry and send, an open flag, and a probe run after the app
 * resumes with a grace period.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.CmdIO
{
  public interface ICmdIO
  {
    void StartIO();
    void StopIO();
    void RetryIO();
    bool Send(NetMsg msg);
    bool IsOpen { get; }
  }

  public interface IResumeProbe
  {
    void ProbeAfterResume(double graceSeconds);
  }
}
