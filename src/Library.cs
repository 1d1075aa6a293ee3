/*
 * Fills the in-game library panel with one pooled entry for each available item and then hides the
 * panel. It spawns a chosen item from the pool at the builder camera's screen center. Item is the
 * serializable description that entries and spawns work from.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item
{
    public string itemName;
    public Sprite itemImg;
    public bool itemAvailable, limited;
}

public class Library : MonoBehaviour
{

    public static Library lb;
    PoolManager pm;
    LibraryItem li;

    public List<Item> libraryList;
    public Transform contentPanel;
    Item itemDummy;
    GameObject libItemDummy;

    public GameObject panelLibrary;
    bool showLibrary;

    Vector3 myCenter;
    GameObject spawnDummy;
    public Camera builderCam;

    private void Awake()
    {
        lb = this;
    }

    private void Start()
    {
        pm = PoolManager.pm;
        PopulateLibraryIngame();
    }

    void PopulateLibraryIngame()
    {
        // Unavailable items get no entry; hiding the panel afterwards matches showLibrary starting
        // false.
        for (int a = 0; a < libraryList.Count; a++)
        {
            itemDummy = libraryList[a];
            if (itemDummy.itemAvailable)
            {

                libItemDummy = pm.GetGameobjectFromPool("LibItem");
                libItemDummy.transform.SetParent(contentPanel, false);
                libItemDummy.SetActive(true);
                li = libItemDummy.GetComponent<LibraryItem>();
                li.Setitem(itemDummy);
            }
        }
        panelLibrary.SetActive(false);
    }

    public void SpawnItem(Item item)
    {
        // The pool key is the item's name, so each item name must match a pooled object.
        spawnDummy = pm.GetGameobjectFromPool(item.itemName);

        // The screen center is projected at the near clip plane, then z is set to 0 so the piece
        // lands on the z = 0 plane.
        myCenter = new Vector3(Screen.width / 2, Screen.height / 2, builderCam.nearClipPlane);
        myCenter = builderCam.ScreenToWorldPoint(myCenter);
        myCenter = new Vector3(myCenter.x, myCenter.y, 0);
        spawnDummy.transform.position = myCenter;
        spawnDummy.SetActive(true);

        // The spawned object must carry a Piece component.
        spawnDummy.GetComponent<Piece>().BeenChosenByLibrary();
    }

    public void OpenCloseLibrary()
    {
        if (showLibrary)
        {
            panelLibrary.SetActive(false);
            showLibrary = false;
        }
        else
        {
            panelLibrary.SetActive(true);
            showLibrary = true;
        }
    }

}
