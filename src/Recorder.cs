/*
 * Remembers, per category id, the index of the item last chosen, along with the current skin lump
 * and the last eye model. Some category ids exclude each other, so recording a new one removes its
 * rivals.
 */
using System.Collections.Generic;
using UnityEngine;

public class Recorder : MonoBehaviour
{
    public ColorLump CurrentLump;

    public EyeModel LastEye;

    public Dictionary<string, int> SelectedProps = new Dictionary<string, int>();

    private void Start()
    {
        CurrentLump = Resources.Load<ColorLump>("ColorLumps/Skin/a");
        // Needs BodyController.Instance to be ready when Start runs.
        LastEye = BodyController.Instance.InitialTemplate.Eye.Clone() as EyeModel;

        // These four categories start recorded at index 0, so TryGetRecord finds them before any
        // choice is made.
        SelectedProps.Add("01", 0);
        SelectedProps.Add("02", 0);
        SelectedProps.Add("03", 0);
        SelectedProps.Add("10", 0);
    }

    /// <summary>
    /// 记录标签 所有可叠加标签记录在这里
    /// </summary>
    public void RecordSelected(string category, int index)
    {
        // A category already recorded only has its index updated; the exclusions below run only
        // when the category is new.
        if (SelectedProps.ContainsKey(category))
        {
            SelectedProps[category] = index;
        }
        else
        {
            SelectedProps.Add(category, index);

            // 20 removes 23; 21 and 22 remove each other and 23; 23 removes 20, 21 and 22. So with
            // 20 and 21 recorded, recording 23 leaves only 23.
            if (category == "20")
            {
                DeleteSelected("23");
            }
            else if (category == "21")
            {
                DeleteSelected("22");
                DeleteSelected("23");
            }
            else if (category == "22")
            {
                DeleteSelected("21");
                DeleteSelected("23");
            }
            else if (category == "23")
            {
                DeleteSelected("20");
                DeleteSelected("21");
                DeleteSelected("22");
            }
        }
    }

    public bool TryGetRecord(string category, out int index)
    {
        if (SelectedProps.ContainsKey(category))
        {
            index = SelectedProps[category];
            return true;
        }
        else
        {
            index = -1;
            return false;
        }
    }

    public void DeleteSelected(string category)
    {
        if (SelectedProps.ContainsKey(category))
        {
            SelectedProps.Remove(category);
        }
    }


}
