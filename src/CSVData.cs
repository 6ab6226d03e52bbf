/*
 * Loads each game table from a CSV text asset into a static list of row objects, matching header
 * cells to public instance fields by reflection. LoadDataAll replaces all twelve lists, calling
 * LoadData once per table; LoadData splits the text into lines and cells, and ToValue turns each
 * cell into its field's type. Obscured fields are filled by first converting the cell to the
 * wrapper's plain type. The lists stay empty until LoadDataAll runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game tables, read from Resources/CSV/&lt;Table&gt;.csv. Each header cell names a public field
/// of the table class; each other row becomes one entry, in file order.
/// </summary>
public class CSVData
{
    public static List<HeroTable> HeroList = new List<HeroTable>();
    public static List<HeroStatTable> HeroStatList = new List<HeroStatTable>();
    public static List<RaidTable> RaidList = new List<RaidTable>();
    public static List<TowerTable> TowerList = new List<TowerTable>();
    public static List<CardTable> CardList = new List<CardTable>();
    public static List<EquipmentsTable> EquipmentsList = new List<EquipmentsTable>();
    public static List<SummonTable> SummonList = new List<SummonTable>();
    public static List<ShopGoldTable> ShopGoldList = new List<ShopGoldTable>();
    public static List<ShopCashTable> ShopCashList = new List<ShopCashTable>();
    public static List<PackageTable> PackageList = new List<PackageTable>();
    public static List<DailyBonusTable> DailyBonusList = new List<DailyBonusTable>();
    public static List<MissionTable> MissionList = new List<MissionTable>();

    public static void LoadDataAll()
    {
        HeroList = LoadData<HeroTable>("HeroTable");
        HeroStatList = LoadData<HeroStatTable>("HeroStatTable");
        RaidList = LoadData<RaidTable>("RaidTable");
        TowerList = LoadData<TowerTable>("TowerTable");
        CardList = LoadData<CardTable>("CardTable");
        EquipmentsList = LoadData<EquipmentsTable>("EquipmentsTable");
        SummonList = LoadData<SummonTable>("SummonTable");
        ShopGoldList = LoadData<ShopGoldTable>("ShopGoldTable");
        ShopCashList = LoadData<ShopCashTable>("ShopCashTable");
        PackageList = LoadData<PackageTable>("PackageTable");
        DailyBonusList = LoadData<DailyBonusTable>("DailyBonusTable");
        MissionList = LoadData<MissionTable>("MissionTable");
    }

    public static List<T> LoadData<T>(string table_name) where T : new()
    {
        List<T> list = new List<T>();
        TextAsset text_asset = Resources.Load<TextAsset>(string.Format("CSV/{0}", table_name));

        string[] lines = text_asset.text.Replace("\r", string.Empty).Split('\n');
        // The byte order mark is stripped so the first header cell matches its field name.
        string[] header = lines[0].TrimStart('\uFEFF').Split(',');

        // fields[i] is the field for column i; the lookup is done once per table rather than once
        // per row.
        FieldInfo[] fields = new FieldInfo[header.Length];
        for (int i = 0; i < header.Length; i++)
            fields[i] = typeof(T).GetField(header[i].Trim(), BindingFlags.Public | BindingFlags.Instance);

        for (int line = 1; line < lines.Length; line++)
        {
            if (lines[line].Trim().Length == 0)
                continue;

            // Plain comma split with no quoting, so a cell cannot hold a comma.
            string[] values = lines[line].Split(',');
            T row = new T();
            // A short row leaves the rest of its fields at their defaults; with 5 headers and 3
            // cells, only the first three fields are set. Cells past the header count are ignored.
            for (int i = 0; i < fields.Length && i < values.Length; i++)
                fields[i].SetValue(row, ToValue(values[i].Trim(), fields[i].FieldType));
            list.Add(row);
        }

        return list;
    }

    /// <summary>
    /// The cell as the field's type: string, number, or an Obscured type made from its plain
    /// value through the type's implicit conversion.
    /// </summary>
    static object ToValue(string text, Type type)
    {
        if (type == typeof(string))
            return text;

        // The invariant culture reads "1.5" the same way under any device locale.
        if (type.IsPrimitive)
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

        MethodInfo to_obscured = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Static),
            m => m.Name == "op_Implicit" && m.ReturnType == type);
        // For ObscuredInt this is int, so the cell is parsed as an int and then wrapped.
        Type plain_type = to_obscured.GetParameters()[0].ParameterType;
        return to_obscured.Invoke(null, new object[] { ToValue(text, plain_type) });
    }

    /// <summary>
    /// A title data value (a string such as "1.02") as a float; 0 when it is not a number.
    /// </summary>
    public static float ObjectToFloat(object value)
    {
        float result;
        // A failed parse leaves result at 0.
        float.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }
}
