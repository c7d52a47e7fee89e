/// <summary>
/// Base for web requests: subclasses give the URL, build the body and handle the reply.
/// </summary>
public abstract class NetworkBase
{
    public bool m_bIsFinished;
    public bool m_bIsSuccess;

    /// URL 을 가져온다
    public abstract string GetURL();
    /// 보낼 내용을 담고, 보낸다
    public abstract string Request();
    /// 받은 내용으로 처리한다
    public abstract void Receive(int nResultCode, string strResult, string strError);

    public NetworkBase() {
        m_bIsFinished = false;
        m_bIsSuccess = false;
    }
}
