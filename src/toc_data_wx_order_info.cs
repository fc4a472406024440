/*
 * Payment order fields, each held as a string, timestamp included.
 */
using UnityEngine;

public class toc_data_wx_order_info {
    public string appid;
    public string noncestr;
    public string partnerid;
    public string package;
    public string prepayid;
    public string sign;
    public string timestamp;
}
