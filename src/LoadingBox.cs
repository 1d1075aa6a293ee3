/*
 * Keeps a static handle to the loading overlay so scene loaders such as CampaignPref can show it
 * before loading starts.
 */
using UnityEngine;

public class LoadingBox : MonoBehaviour
{
    public static LoadingBox lb;

    public GameObject theBox;

    private void Awake()
    {
        lb = this;
    }

    public void OpenLoadingBox()
    {
        theBox.SetActive(true);
    }
}
