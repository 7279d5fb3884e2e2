using UnityEngine;

public class ScreenGarage : MonoBehaviour
{
    private void OnEnable()
    {
        UpdateData();
    }

    public void UpdateData()
    {
    }
}
