/*
 * Exposes two static checks on Unity's Application.internetReachability: one reports whether any
 * connection exists, the other whether it goes through a local-area network such as Wifi. Both
 * read the value fresh on each access, and neither uses the tt2 field.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsConnect : MonoBehaviour
{
    // 当前网络是否可用 

    public GameObject tt2;
    public static bool NetAvailable
    {
        get
        {
            // 在运行时通过Application.internetReachability属性获取网络的连接情况。  
            // 通过检测NetworkReachability.NotReachable属性来返回网络是否不能连接。   
            // 不管是通过数据网络还是通过Wifi连接，只要设备能够连接上网络，该方法都会返回true。  
            return Application.internetReachability !=
                NetworkReachability.NotReachable;
        }
    }
    // 测试是否通过Wifi（局域网）连接到互联网  
    public static bool IsWifi
    {
        get
        {
            // 通过Application.internetReachability属性返回是否可以访问互联网。  
            // 通过比较Application.internetReachability的返回值是否是NetworkReachability.ReachableViaLocalAreaNetwork来确定是否通过局域网连接。 

            return Application.internetReachability ==
                NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
