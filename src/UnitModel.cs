/*
 * Models one swappable body part. A template holds at most one clone per Category: AddToTemplate
 * adds or replaces it and RemoveFromTemplate drops it. Load picks a sprite path from the colour,
 * an owned gacha lump or ResPath, then passes the sprite to BodyController for the body child
 * named after Category. Unload clears that child. Clones are shallow, so ColorResList is shared
 * between a model and its copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unit model. Model of a part of character body.
/// </summary>
[Serializable]
public class UnitModel : UniqueModel, ICloneable
{
    public string ResPath;
    public string Color;
    public string ColorType;
    public List<ColorRes> ColorResList = new List<ColorRes>();

    public virtual void AddToTemplate(Template template)
    {
        // Replaces the first unit with the same Category, otherwise appends, so this method never
        // gives a category a second entry.
        for (int i=0;i<template.UnitList.Count;i++)
        {
            if (template.UnitList[i].Category == Category)
            {
                template.UnitList[i] = this.Clone() as UnitModel;
                return;
            }
        }
        template.UnitList.Add(this.Clone() as UnitModel);
    }

    public virtual void RemoveFromTemplate(Template template)
    {
        for (int i=0;i<template.UnitList.Count;i++)
        {
            if (template.UnitList[i].Category == Category)
            {
                template.UnitList.RemoveAt(i);
                return;
            }
        }
    }

    public override void Load(Transform body)
    {
        Transform parent = body.Find(Category);
        Sprite spr;
        if (UnlockType == EUnlockType.Gacha)
        {
            // For an uncoloured gacha part, an owned lump whose Id contains this Id supplies the
            // sprite path, found by exact Id in the lump data; if none is owned, ResPath is used.
            if (Color == null)
            {
                PropRecord res = DataManager.Instance.DataUser.OwnedLumpList.Where(l => l.Id.Contains(this.Id)).FirstOrDefault();
                if (res == null)
                {
                    spr = Resources.Load<Sprite>(ResPath);
                }
                else
                {
                    spr = Resources.Load<Sprite>(DataManager.Instance.DataLumps.LumpList.Where(l => l.Id == res.Id).SingleOrDefault().ResPath);
                }
            }

            else
            {
                spr = Resources.Load<Sprite>(this.Color);
            }
        }
        else
        {
            if (Color == null)  // in case of initial resource loading and unlocked loading in story mode
            {
                spr = Resources.Load<Sprite>(ResPath);
            }
            else
            {
                spr = Resources.Load<Sprite>(this.Color);
            }
        }
        
        BodyController.Instance.ChangeSprite(spr, parent);
    }

    public override void Unload(Transform body)
    {
        BodyController.Instance.ClearSlot(body.Find(Category));
    }

    public virtual void Record(string category, int index)
    {
        BodyController.Instance.Body.GetComponent<Recorder>().RecordSelected(category, index);
    }

    #region ICloneable Members

    public object Clone()
    {
        return this.MemberwiseClone();
    }

    #endregion
}
