/*
 * Builds a query-style parameter string by chaining Add calls, each appending a fixed key and its
 * value, then joining them with ToString. State is two parallel lists kept in step because every
 * Add pushes to both. Some values are read at call time rather than passed in: the user id from
 * StudentInfo.Get() and the machine id from MD5Tool.GetDeviceId().
 */
using System.Collections.Generic;
using UnityEngine;

public class tos_default : MonoBehaviour
{
    /// <summary>
    /// Index i of param_name pairs with index i of param_value; ToString relies on both lists
    /// having equal length.
    /// </summary>
    List<string> param_name=new List<string>();
    List<string> param_value=new List<string>();
    
    public static tos_default New()
    {
        return new tos_default();
    }
    /// <summary>
    /// Declared with new, so it hides object.ToString. A call through an object-typed reference
    /// returns the default text, not the joined parameters.
    /// </summary>
    public new string ToString()
    {
        string sr = string.Empty;
        for(int i=0;i<this.param_name.Count;i++)
        {
            // The first pair gets no leading "&". For example, AddPhone("1").AddFlag(2) yields
            // "phone=1&flag=2", and with no Add calls the result is an empty string.
            if(i==0)
            {
                sr+=this.param_name[i]+"="+param_value[i];
            }
            else
            {
                sr+="&"+this.param_name[i]+"="+param_value[i];
            }
        }
        return sr;
     }

    public tos_default AddPhone(string phone_number)
    {
        param_name.Add("phone");
        param_value.Add(phone_number);
        return this;
    }
    public tos_default AddMobile(string mobile_number)
    {
        param_name.Add("mobile");
        param_value.Add(mobile_number);
        return this;
    }
    public tos_default AddReceipt(string receipt)
    {
        param_name.Add("appleReceipt");
        param_value.Add(receipt);
        return this;
    }
    public tos_default AddOrderId(string orderId)
    {
        param_name.Add("orderNumber");
        param_value.Add(orderId);
        return this;
    }
    public tos_default AddReferralCode(string referral_code)
    {
        param_name.Add("referralcode");
        param_value.Add(referral_code);
        return this;
    }
    public tos_default AddVerificationCode(string verification_code)
    {
        param_name.Add("verificationcode");
        param_value.Add(verification_code);
        return this;
    }
    /// <summary>
    /// Reads userid from StudentInfo.Get() when called; AddIntUserId adds the same key with the
    /// same value.
    /// </summary>
    public tos_default AddUserId()
    {
        param_name.Add("userId");
        param_value.Add(StudentInfo.Get().userid.ToString());
        return this;
    }
    public tos_default AddIntUserId()
    {
        param_name.Add("userId");
        param_value.Add(StudentInfo.Get().userid.ToString());
        return this;
    }
    public tos_default AddCurriculumPackageId(int curriculum_id)
    {
        param_name.Add("curriculumPackageId");
        param_value.Add(curriculum_id.ToString());
        return this;
    }
    public tos_default AddPurchaseQuantity(int purchase_number)
    {
        param_name.Add("purchaseQuantity");
        param_value.Add(purchase_number.ToString());
        return this;
    }  
    /// <summary>
    /// Sends mPathFull_Xiaoban under the key "mPathFullXiaoBan".
    /// </summary>
    public tos_default AddPathData(AndroidPathData d)
    {
        param_name.Add("mPathFullXiaoBan");
        param_value.Add(d.mPathFull_Xiaoban.ToString());
        return this;
    }
    public tos_default AddContext(string context)
    {
        param_name.Add("context");
        param_value.Add(context);
        return this;
    }
    /// <summary>
    /// bool.ToString writes "True" or "False" with a capital first letter.
    /// </summary>
    public tos_default AddIsService(bool flag)
    {
        param_name.Add("IsService");
        param_value.Add(flag.ToString());
        return this;
    }

    public tos_default AddSystem(string platform)
    {
        param_name.Add("system");
        param_value.Add(platform);
        return this;
    }

    public tos_default AddVersion(string version)
    {
        param_name.Add("version");
        param_value.Add(version);
        return this;
    }

    public tos_default AddUserType(string type)
    {
        param_name.Add("userType");
        param_value.Add(type);
        return this;
    }
 
    /// <summary>
    /// Adds the same key as AddCurriculumPackageId, so calling both puts that key in the output
    /// twice.
    /// </summary>
    public tos_default AddcurriculumPackageId(int curriculumPackageId)
    {
        param_name.Add("curriculumPackageId");
        param_value.Add(curriculumPackageId.ToString());
        return this;
    }

    public tos_default AddServiceTag(string Service)
    {
        param_name.Add("Service");
        param_value.Add(Service);
        return this;
    }

    /// <summary>
    /// The string overload uses the key "orderNumber", but this int overload sends "orderId".
    /// </summary>
    public tos_default AddOrderId(int orderId)
    {
        param_name.Add("orderId");
        param_value.Add(orderId.ToString());
        return this;
    }

    public tos_default AddFlag(int falg)
    {
        param_name.Add("flag");
        param_value.Add(falg.ToString());
        return this;
    }

    public tos_default AddSpbillCreateIP(string spbillCreateIP)
    {
        param_name.Add("spbillCreateIP");
        param_value.Add(spbillCreateIP);
        return this;
    }

    /// <summary>
    /// The value comes from MD5Tool.GetDeviceId() at call time, not from a parameter.
    /// </summary>
    public tos_default AddMachineld()
    {
        param_name.Add("machineId");
        param_value.Add(MD5Tool.GetDeviceId());
        return this;
    }
}
