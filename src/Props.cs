/*
 * Holds every catalogue item, one list per category. Each list is typed by the model subclass
 * whose add, load and unload rules apply to that category, and all lists start empty.
 */
using System.Collections.Generic;

public class Props
{
    /// <summary>
    /// Skin and face parts.
    /// </summary>
    public List<SkinModel> SkinList = new List<SkinModel>();
    public List<UnitModel> BrowList = new List<UnitModel>();
    public List<EyeModel> EyeList = new List<EyeModel>();
    public List<UnitModel> MouthList = new List<UnitModel>();
    public List<UnitModel> FDecorationList = new List<UnitModel>();
    public List<UnitModel> CheekList = new List<UnitModel>();
    public List<UnitModel> GlassesList = new List<UnitModel>();
    /// <summary>
    /// Hair is split into bangs, back and other layers.
    /// </summary>
    public List<HairModel> BangsList = new List<HairModel>();
    public List<HairModel> BackList = new List<HairModel>();
    public List<HairModel> OtherList = new List<HairModel>();
    /// <summary>
    /// Garments; every kind except socks and shoes has its own model class.
    /// </summary>
    public List<UpperModel> UpperList = new List<UpperModel>();
    public List<LowerModel> LowerList = new List<LowerModel>();
    public List<PantsModel> PantsList = new List<PantsModel>();
    public List<DressModel> DressList = new List<DressModel>();
    public List<OuterModel> OuterList = new List<OuterModel>();
    public List<UnitModel> SocksList = new List<UnitModel>();
    public List<UnitModel> ShoesList = new List<UnitModel>();
    /// <summary>
    /// Accessories use plain UnitModel.
    /// </summary>
    public List<UnitModel> EarList = new List<UnitModel>();
    public List<UnitModel> HeadList = new List<UnitModel>();
    public List<UnitModel> NeckList = new List<UnitModel>();
    public List<UnitModel> HandList = new List<UnitModel>();
    public List<UnitModel> MonsterList = new List<UnitModel>();
    public List<UnitModel> TailList = new List<UnitModel>();
    /// <summary>
    /// Decoration categories use DecorationModel.
    /// </summary>
    public List<DecorationModel> AnimalList = new List<DecorationModel>();
    public List<DecorationModel> GoodsList = new List<DecorationModel>();
    public List<DecorationModel> FoodList = new List<DecorationModel>();
    public List<DecorationModel> BoxList = new List<DecorationModel>();
    public List<DecorationModel> LetterList = new List<DecorationModel>();
    public List<BackgroundModel> BackgroundList = new List<BackgroundModel>();
}
