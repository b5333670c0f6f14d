/*
 * OverPannelIn grows the panel to full scale over 0.5 s, and InitTable rebuilds the rows from
 * scratch. It destroys the clones of its last call, clones the template once per entry, fills the
 * cells and hides the template again.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The report panel: one row per checked area, its cells found by child name.
/// </summary>
public class OverPannelScripts : MonoBehaviour
{
    public GameObject table;//报告表格
    public GameObject tableItem;//一行
    /// <summary>
    /// Holds only clones this script made, so the template at child 0 survives each rebuild.
    /// </summary>
    private List<GameObject> prefabList = new List<GameObject>();

    public void OverPannelIn()
    {
        transform.DOScale(new Vector3(1, 1, 1), 0.5f);
    }

    public void InitTable(List<OverPannelPojo> pojos)
    {
        foreach (GameObject prefab in prefabList)
        {
            Destroy(prefab);
        }
        prefabList.Clear();
        // The template is made active so the clones come out active.
        tableItem.SetActive(true);
        foreach (OverPannelPojo pojo in pojos)
        {
            GameObject prefab = Instantiate(tableItem);
            prefab.transform.parent = table.transform;
            prefab.transform.localScale = new Vector3(1, 1, 1);
            prefabList.Add(prefab);
            prefab.transform.Find("Point").GetComponent<TextMeshProUGUI>().text = "" + pojo.planeAreaID;
            prefab.transform.Find("Name").GetComponent<TextMeshProUGUI>().text = pojo.name;
            prefab.transform.Find("Image").GetComponent<Image>().sprite = pojo.image;
            TextMeshProUGUI status = prefab.transform.Find("Status").GetComponent<TextMeshProUGUI>();
            // Any imagestatus other than 0 or 1 keeps the status text copied from the template.
            if (pojo.imagestatus == 0)
            {
                status.text = "检测良好";
            }
            else if (pojo.imagestatus == 1)
            {
                status.text = "存在缺陷";
            }
        }
        tableItem.SetActive(false);
    }
}
