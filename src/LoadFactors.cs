/*
 * Shows saved invoices as a scrolling list, newest file first. Start loads the first ten. Dragging
 * past the bottom of the list loads one more entry each frame, using counter as the offset.
 * ClearList resets counter and the items, and MainManager uses this same CreateItem path for its
 * search results.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadFactors : MonoBehaviour
{
    public List<Factor_Data> AllData;
    public ScrollRect scroll;
    public GameObject Parent;
    public GameObject ItemA;
    public GameObject ItemB;
    public GameObject NotFound404;

    public List<GameObject> FactorItems;
    public GameObject GoUpButton;

    /// <summary>
    /// Number of items created so far; used as the skip offset for the next page.
    /// </summary>
    public int counter = 0;
    /// <summary>
    /// Set by MainManager while a search is shown, which stops the scroll-driven paging.
    /// </summary>
    public bool IsSearching = false;

    /// <summary>
    /// Makes the "not found" panel respond only to the first call after Start; later empty pages
    /// simply end the list.
    /// </summary>
    bool firstLoad;
    void Start()
    {
        counter = 0;
        firstLoad = true;
        Init(0, 10);
    }
    void Update()
    {
        if (IsSearching == false)
        {
            // A vertical normalized position below 0 means the content has been pulled past its
            // bottom edge.
            if (scroll.normalizedPosition.y < 0)
            {
                if (counter >= 1)
                {
                    Init(counter, 1);
                }
            }
        }

        // Shows the back-to-top button once the content has scrolled more than 700 units.
        if (Parent.transform.localPosition.y > 700)
        {
            GoUpButton.SetActive(true);
        }
        else
        {
            GoUpButton.SetActive(false);
        }
    }
    public void Init(int skip, int take)
    {
        var dir = new DirectoryInfo(Application.persistentDataPath);
        var infos = dir.GetFiles("*.json").OrderByDescending(n => n.CreationTime).Skip(skip).Take(take);

        // An empty page before anything was loaded means there are no saved invoices, so the "not
        // found" panel is shown.
        if (infos.Count() == 0)
        {
            if (firstLoad)
            {
                NotFound404.SetActive(true);
            }
            firstLoad = false;
            return;
        }
        else
        {
            if (firstLoad)
            {
                NotFound404.SetActive(false);
            }
        }
        firstLoad = false;

        foreach (var info in infos)
        {
            string jsonDataLoad = File.ReadAllText(info.FullName);
            Factor_Data data_load = JsonUtility.FromJson<Factor_Data>(jsonDataLoad);
            AllData.Add(data_load);

            // The file name is kept as the item's ID so the invoice can be reopened from disk.
            CreateItem(data_load, long.Parse(data_load.FactorNum), info.Name);
        }

    }
    public void CreateItem(Factor_Data fd, long i, string ID)
    {
        GameObject item;

        // Alternates the two prefabs by item count, so consecutive rows use different styles.
        if (FactorItems.Count % 2 == 0)
        {
            item = Instantiate(ItemA, Parent.transform.position, Quaternion.identity);
        }
        else
        {
            item = Instantiate(ItemB, Parent.transform.position, Quaternion.identity);
        }

        // Passing false keeps the prefab's local layout instead of its world position.
        item.transform.SetParent(Parent.transform, false);

        item.GetComponent<ItemDetails>().ID = ID;
        item.GetComponent<ItemDetails>().listId = FactorItems.Count - 1;

        item.GetComponent<ItemDetails>().FactorNum.text = i.ToString();
        item.GetComponent<ItemDetails>().Name.text = fd.Name;
        item.GetComponent<ItemDetails>().Date.text = fd.Date;
        item.GetComponent<ItemDetails>().PayTotal.text = fd.PayTotal;

        FactorItems.Add(item);

        // Incremented for every created item, including search results.
        counter++;
    }

    public void ClearList()
    {
        for (int i = 0; i < FactorItems.Count; i++)
        {
            Destroy(FactorItems[i]);
        }
        AllData.Clear();
        FactorItems.Clear();
        counter = 0;
    }
    public void GoUp()
    {
        // Moves the content back to the top, then rebuilds the list from the first ten files.
        Parent.transform.position = new Vector3(Parent.transform.position.x, 0, Parent.transform.position.z);
        ClearList();
        Init(0, 10);
    }
}
