/*
 * On Initialize, reads the app's bundle identifier and maps its first 12 characters to a store
 * publisher name. FreeGamesBtn and RateUs open the market search or details page; in development
 * builds they only log the value.
 */
using UnityEngine;

public class ManagerURL : MonoBehaviour, IManager
{
    private string bundle;
    private string companyName;
    
    
    
    public void Initialize()
    {
        bundle = Application.bundleIdentifier;
        SetCompanyName();
    }
    
    void SetCompanyName()
    {
        var bundleCompany = bundle.Substring(0,12);
        // When no case matches, companyName stays null.
        switch (bundleCompany)
        {
            case "com.pelnedex":
                companyName = "Nuclear+Jump";
                break;
        }
    }
    
    public void FreeGamesBtn()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log($"Company name: {companyName}");
        }
        else
        {
            Application.OpenURL("market://search?q=pub:" + companyName);
        }
    }
    
    public void RateUs()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Bundle: " + bundle);
        }
        else
        {
            Application.OpenURL("market://details?id=" + bundle);
        }
    }
}
