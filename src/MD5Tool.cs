/*
 * Static helpers that identify files and the device. GetMD5HashFromFile streams a file through MD5
 * and returns the 16-byte digest as a 32-character lowercase hex string, which the asset updater
 * compares with hashes from the server. GetDeviceId reads Unity's
 * SystemInfo.deviceUniqueIdentifier and logs it before returning it.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;




public class MD5Tool
{
    /// <summary>
    ///  获取文件的md5
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string GetMD5HashFromFile(string fileName)
    {
        try
        {
            /// C#中使用MD5CryptoServiceProvider类计算MD5值的步骤:
            /// 1、实例化FileStream，读取文件;
            /// 2、将读取到的文件转换成[]类型;
            /// 3、实例化MD5CryptoServiceProvider;
            /// 4、调用MD5CryptoServiceProvider.ComputeHash方法，获取MD5 hash值
            FileStream file = new FileStream(fileName, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // The "x2" format writes two lowercase hex digits per byte, so 0x0A becomes "0a".
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (System.Exception ex)
        {
            // Callers only see a System.Exception with the inner message appended, because the
            // original exception object is not attached.
            throw new System.Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
        }
    }

    /// <summary>
    /// 获取设备的mac地址
    /// </summary>
    public static string GetMacAddress()
    {

        string macAddress = string.Empty;

        return macAddress;
    }


    /// <summary>
    /// 获取设备的唯一ID
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceId()
    {

        string deviceUniqueIdentifier = string.Empty;

        deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        Debug.LogError(deviceUniqueIdentifier);

        Debug.Log("DeviceId+++++++++++++++++GetDeviceId()=" + deviceUniqueIdentifier);

        return deviceUniqueIdentifier;
    }

}
