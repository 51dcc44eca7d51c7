/*
 * Shop category data with daily renewal hours. On load, PrepareData restores the last check time
 * from PlayerPrefs. CheckData then reports whether any category's renewal hour today has passed
 * since that saved time.
 */
using fastJSON;

using System.Collections.Generic;

public class ProductStock
{
    public int Amount;
    public string Type;
}

public class ShopCategoryInfo
{
    public List<ProductStock> ProductStocks;
    public List<int> RenewHours;
    public string CategoryId;
}

public class ShopCategoryData : GameData<ShopCategoryData, ShopCategoryInfo>
{
    // 쇼핑스톡 갱신 여부 판단을 위해 캐싱하는 시간 정보
    static public System.DateTime checkTime;
    static public bool isChecked = false;

    protected override void PrepareData()
    {
        string str = UnityEngine.PlayerPrefs.GetString("shop_renewal_checkTime", string.Empty);

        if (str.IsNullOrEmpty() == false)
        {
            checkTime = System.DateTime.Parse(str);
            isChecked = true;
        }
        else
        {
            isChecked = false;
        }
    }

    /// <summary>
    /// Without a restored check time, any call other than a login check returns true at once. A
    /// login check in that state compares against the default checkTime, which lies before every
    /// boundary, so any renewal hour that has already passed today returns true.
    /// </summary>
    static public bool CheckData(bool isLoginCheck = false)
    {
        // 체크 확인이 되어 있지 않거나, 어플리케이션 로그인 체크 시 외에는 항상 Update를 체크하도록 설정.
        if (false == isLoginCheck && false == isChecked)
        {
            return true;
        }

        System.DateTime now = System.DateTime.Now;

        for (int i = 0; i < InfoList.Count; ++i)
        {
            for (int j = 0; j < InfoList[i].RenewHours.Count; ++j)
            {
                System.DateTime time = System.DateTime.Now;

                if (InfoList[i].RenewHours[j] == 24)
                {
                    // Hour 24 is mapped to 23:59:59 because DateTime rejects an hour of 24.
                    time = new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                }
                else
                {
                    time = new System.DateTime(now.Year, now.Month, now.Day, InfoList[i].RenewHours[j], 0, 0);
                }

                System.TimeSpan curTimeSpan = now - time;
                System.TimeSpan saveTimeSpan = checkTime - time;

                // 비교체크
                bool isTimeOver = curTimeSpan.TotalSeconds > 0 && saveTimeSpan.TotalSeconds < 0;

                // A boundary counts when now is after it and the saved time is before it; for
                // example, saved 09:30, hour 12 and now 12:05 give true. A hit also resets
                // isChecked to false.
                if (isTimeOver)
                {
                    isChecked = false;
                    return true;
                }
            }
        }

        return false;
    }
}
