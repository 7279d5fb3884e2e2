/*
 * Applies the language saved in ManagerData at startup; Change switches LocalizationService
 * without saving the choice.
 */
using UnityEngine;
using SunCubeStudio.Localization;

public class ManagerLanguage : MonoBehaviour, IManager {

    public void Initialize()
    {
        Change(Managers.Instance.Data.language);
    }
    
    public void Change(string language)
    {
        LocalizationService.Instance.Localization = language;
    }
}
