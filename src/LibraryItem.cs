using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button in the item library; either spawns its item freely or, for a limited item, spends a
/// time capsule per spawn.
/// </summary>
public class LibraryItem : MonoBehaviour
{
    private Library lb;
    private Item myItem;
    private PowerManager pm;
    public Button itemPlaceBtn;
    public Text itemName;
    public Image itemImage;

    public GameObject bgLimitedText;
    public Text countLimited;

    void Awake()
    {
        pm = PowerManager.powerM;
    }

    // Start is called before the first frame update
    void Start()
    {
        lb = Library.lb;
    }

    public void Setitem(Item item)
    {
        myItem = item;
        itemName.text = item.itemName;
        itemImage.sprite = item.itemImg;

        if (item.limited)
        {
            bgLimitedText.SetActive(true);
            // Only limited items subscribe to the ad events, so only they need OnDestroy to
            // unsubscribe; removing an unsubscribed handler is harmless.
            countLimited.text = pm.TimecapsuleCount.ToString();
            itemPlaceBtn.onClick.AddListener(TellLibraryToSpawnLimited);
            AdvertiseRewards.DailyAdEvent += UpdateTimeCapsuleWhenEvent;
            AdvertiseRewards.RewardPowerEvent += UpdateTimeCapsuleWhenEvent;
        }
        else
        {
            itemPlaceBtn.onClick.AddListener(TellLibraryToSpawn);
        }
            
    }

    private void TellLibraryToSpawn()
    {
        lb.SpawnItem(myItem);
    }

    /// <summary>
    /// With zero capsules left the click does nothing, so the count can never go below zero through
    /// this button.
    /// </summary>
    private void TellLibraryToSpawnLimited()
    {
        if(pm.TimecapsuleCount > 0)
        {
            lb.SpawnItem(myItem);
            pm.UseTimeCapsule(-1);
            countLimited.text = pm.TimecapsuleCount.ToString();
        }
    }
    void OnDestroy()
    {
        AdvertiseRewards.DailyAdEvent -= UpdateTimeCapsuleWhenEvent;
        AdvertiseRewards.RewardPowerEvent -= UpdateTimeCapsuleWhenEvent;
    }

    /// <summary>
    /// The label refresh waits one second after an ad event, so the count is read after the reward
    /// has been applied rather than at the moment the event fires. The power manager runs it, since
    /// the item is inactive while the library panel is closed.
    /// </summary>
    IEnumerator WaitAsecBeforeUpdating()
    {
        yield return new WaitForSeconds(1);
        countLimited.text = pm.TimecapsuleCount.ToString();
    }

    private void UpdateTimeCapsuleWhenEvent()
    {
        pm.StartCoroutine(WaitAsecBeforeUpdating());
    }
}
