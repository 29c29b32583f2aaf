/*
 * Fills a container with ground-choice buttons, one set at a time. Start gathers the five sprite
 * arrays into a list, ordered from micro to giga, then shows the set at the current index.
 * ShowGroundList creates one prefab button per sprite in that set. ChangeList moves the index,
 * removes the old buttons, rebuilds the set and shows or hides the two arrows depending on whether
 * the index is at either end of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GroundPanel : MonoBehaviour
{
    public Sprite[] microGrounds;
    public Sprite[] smallGrounds;
    public Sprite[] mediumGrounds;
    public Sprite[] largeGrounds;
    public Sprite[] gigaGrounds;
    public GameObject ButtonsContainer;

    public GameObject groundButtonPrefab;

    public GameObject[] arrows;

    private List<Sprite[]> listGrounds = new List<Sprite[]>();
    private int index = 0;

    public List<bool[]> microTiles;

    // Start is called before the first frame update
    void Start()
    {
        // The order of these adds decides each size's index: index 0 is the micro set and index 4
        // is the giga set.
        listGrounds.Add(microGrounds);
        listGrounds.Add(smallGrounds);
        listGrounds.Add(mediumGrounds);
        listGrounds.Add(largeGrounds);
        listGrounds.Add(gigaGrounds);

        ShowGroundList();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowGroundList()
    {
        // Only appends buttons and never clears old ones, so code that swaps sets must call
        // DestroyCurrentList first, as ChangeList does.
        for (var i = 0; i < listGrounds[index].Length; i++)
        {
            var btn = Instantiate(groundButtonPrefab);
            btn.transform.SetParent(ButtonsContainer.transform);
            // The sprite is set on an Image found under the prefab's first child, not on the
            // button's own root.
            var image = btn.transform.GetChild(0).gameObject.GetComponentInChildren<Image>();
            image.sprite = listGrounds[index][i];
        }
    }

    private void DestroyCurrentList()
    {
        // Each Button found under the container has its whole GameObject destroyed. Unity runs
        // Destroy at the end of the frame.
        var groundBtns = ButtonsContainer.GetComponentsInChildren<Button>();
        foreach (var btn in groundBtns)
        {
            Destroy(btn.gameObject);
        }
    }

    public void ChangeList(bool forward)
    {
        if (forward)
        {
            index++;
        }
        else
        {
            index--;
        }

        DestroyCurrentList();
        ShowGroundList();

        // arrows[0] goes back and is hidden at the first set. arrows[1] goes forward and is hidden
        // at the last set, for example at index 4 when there are five sets.
        if (index == 0)
        {
            arrows[0].gameObject.SetActive(false);
        }
        else
        {
            arrows[0].gameObject.SetActive(true);
        }

        if (index == listGrounds.Count-1)
        {
            arrows[1].gameObject.SetActive(false);
        }
        else
        {
            arrows[1].gameObject.SetActive(true);
        }
    }

    public void OpenChosenGround()
    {

    }
}
