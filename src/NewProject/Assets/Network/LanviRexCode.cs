/*
 * Network reachability codes and the callbacks that report a request's result.
 */
namespace LanviRex
{
    public enum LanviRexCode
    {
        NetworkSuccess,
        NetworkPoor,
        NotReachable,
    }

    public delegate void NetworkCallBack(bool bResult);
    public delegate void DirectNetworkCallBack(LanviRexCode netCode, string strResult);
}
