/*
 * Fills an about screen from the native SDK bridge. Start reads two flags from
 * U3dCallSDKReturnString that show or hide the Iphone object and the more-games button. It then
 * maps the SDK's company name to a CompanyName value and downloads two text files named after that
 * value into the xy and zc Text fields. Load starts one GetPhotos coroutine per file, so the two
 * downloads run side by side and may finish in either order. OnEnable writes the company name into
 * its label each time the object is enabled, which on the first enable happens before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AboutUI : MonoBehaviour
{
    private CompanyName company;

    /// <summary>
    /// 公司名称
    /// </summary>
    public Text companyName;

    public GameObject Iphone;
    /// <summary>
    /// 隐私政策
    /// </summary>
    public Text zc;
    /// <summary>
    /// 用户协议
    /// </summary>
    public Text xy;
    /// <summary>
    /// 更多精彩游戏按钮
    /// </summary>
    public Button GengDuo;

    /// <summary>
    /// 用户协议rectTransform
    /// </summary>
    public RectTransform _xyRect;
    /// <summary>
    /// 隐私政策rectTransform
    /// </summary>
    public RectTransform _zcRect;



    private void Start()
    {
        // Only the first element of the returned array is read, and only the exact string "1"
        // shows Iphone; any other value hides it.
        string isApple = UnityCallSDK.U3dCallSDKReturnString("100")[0];
        if(isApple=="1")
        {
            Iphone.SetActive(true);
        }
        else
        {
            Iphone.SetActive(false);
        }
        
        if (SingleData<UnityCallSDK>.Instance.companyName != null)
        {
            // GetName matches by substring, so a name containing none of the known strings yields
            // None, and the download folder then becomes "None".
            company = GYManager.GetName(SingleData<UnityCallSDK>.Instance.companyName);
            Debug.Log("companyName========" + company.ToString());
            // Example: for zyhl, Load joins the base path with "zyhl", and GetPhotos appends
            // "/yhxy.txt" or "/yszc.txt" to that.
            Load("https://downloads.example/apk/raw/", company.ToString());
        }

        string str=UnityCallSDK.U3dCallSDKReturnString("902")[0];
        if(str=="1")
        {
            GengDuo.gameObject.SetActive(true);
        }
        else
        {
            GengDuo.gameObject.SetActive(false);
        }

    }

    private void Update()
    {

    }

    private void OnEnable()
    {
        if (SingleData<UnityCallSDK>.Instance.companyName != string.Empty)
        {
            companyName.text = "公司名称：" + SingleData<UnityCallSDK>.Instance.companyName;
        }
    }

    public void Load(string path, string companyName)
    {
        string info = path + companyName;

        // "yhxy" ends up in xy and "yszc" in zc, as routed by the switch in GetPhotos.
        StartCoroutine(GetPhotos(info, "yhxy"));
        StartCoroutine(GetPhotos(info, "yszc"));
    }
    public IEnumerator GetPhotos(string path, string fileName)
    {
        string info = path + "/" + fileName + ".txt";
        Debug.Log("info==" + info);
        WWW w = new WWW(info);
        yield return w;

        // After the yield the request has finished; a failed download is logged and leaves the
        // Text as it was.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("w.error = " + w.error);
        }
        else if (w.isDone)
        {
            info = w.text;
            // The file name picks the target Text; any name other than the two known ones leaves
            // both fields unchanged.
            switch (fileName)
            {
                case "yhxy":
                    Debug.Log("w.text = " + w.text);
                    xy.text = w.text;
                    break;
                case "yszc":
                    zc.text = w.text;
                    break;
                default:
                    break;
            }

            StartCoroutine(ChangeSize());
        }
    }

    IEnumerator ChangeSize()
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Sends the same code, "902", whose returned flag decides in Start whether GengDuo is visible.
    /// </summary>
    public void Gengduojingcai()
    {
        UnityCallSDK.U3dCallSDK("902");
    }


    /// <summary>
    /// Enum names are used verbatim as download folder names through ToString, and None is
    /// GetName's fallback.
    /// </summary>
    public enum CompanyName
    {
        None,
        cchl,
        ccsk,
        hs,
        jfh,
        lyt,
        sns,
        szlh,
        yly,
        zjld,
        zyhl,
        zytd,
    }

    public static class GYManager
    {
        /// <summary>
        /// The checks run in a fixed order and the first match wins, so a name containing two known
        /// strings gets the earlier value.
        /// </summary>
        public static CompanyName GetName(string companyName)
        {
            if (companyName.Contains("璀璨互联"))
            {
                return CompanyName.cchl;
            }
            else if (companyName.Contains("璀璨时空"))
            {
                return CompanyName.ccsk;
            }
            else if (companyName.Contains("瀚索软件"))
            {
                return CompanyName.hs;
            }
            else if (companyName.Contains("金凤凰"))
            {
                return CompanyName.jfh;
            }
            else if (companyName.Contains("灵运通"))
            {
                return CompanyName.lyt;
            }
            else if (companyName.Contains("赛诺斯"))
            {
                return CompanyName.sns;
            }
            else if (companyName.Contains("塞卓联合"))
            {
                return CompanyName.szlh;
            }
            else if (companyName.Contains("跃乐游"))
            {
                return CompanyName.yly;
            }
            else if (companyName.Contains("指尖灵动"))
            {
                return CompanyName.zjld;
            }
            else if (companyName.Contains("掌娱互联"))
            {
                return CompanyName.zyhl;
            }
            else if (companyName.Contains("指娱天地"))
            {
                return CompanyName.zytd;
            }
            return CompanyName.None;
        }
    }
}
