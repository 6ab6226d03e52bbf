using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The game tables, read from Resources/CSV/&lt;Table&gt;.csv. The header row names public fields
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

    /// <summary>
    /// Columns with no field of that name are skipped.
    /// </summary>
    public static List<T> LoadData<T>(string table_name) where T : new()
    {
        List<T> list = new List<T>();
        TextAsset text_asset = Resources.Load<TextAsset>(string.Format("CSV/{0}", table_name));

        string[] lines = text_asset.text.Replace("\r", string.Empty).Split('\n');
        List<string> header = SplitLine(lines[0].TrimStart('\uFEFF'));

        FieldInfo[] fields = new FieldInfo[header.Count];
        for (int i = 0; i < header.Count; i++)
            fields[i] = typeof(T).GetField(header[i].Trim(), BindingFlags.Public | BindingFlags.Instance);

        for (int line = 1; line < lines.Length; line++)
        {
            if (lines[line].Trim().Length == 0)
                continue;

            List<string> values = SplitLine(lines[line]);
            T row = new T();
            for (int i = 0; i < fields.Length && i < values.Count; i++)
            {
                if (fields[i] == null)
                    continue;

                fields[i].SetValue(row, ToValue(values[i].Trim(), fields[i].FieldType));
            }
            list.Add(row);
        }

        return list;
    }

    /// <summary>
    /// Splits on commas; a cell in double quotes may hold commas, and "" inside it is one quote.
    /// </summary>
    static List<string> SplitLine(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool is_quote = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (is_quote)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                    is_quote = false;
                else
                    cell.Append(c);
            }
            else if (c == '"')
                is_quote = true;
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
                cell.Append(c);
        }
        cells.Add(cell.ToString());

        return cells;
    }

    /// <summary>
    /// The cell as the field's type: string, enum name, bool, number, or an Obscured type made
    /// from its plain value through the type's implicit conversion. An empty number cell is 0.
    /// </summary>
    static object ToValue(string text, Type type)
    {
        if (type == typeof(string))
            return text;

        if (type.IsEnum)
            return Enum.Parse(type, text, true);

        if (type == typeof(bool))
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);

        if (type.IsPrimitive)
            return Convert.ChangeType(text.Length == 0 ? "0" : text, type, CultureInfo.InvariantCulture);

        MethodInfo to_obscured = GetImplicitFromPlain(type);
        Type plain_type = to_obscured.GetParameters()[0].ParameterType;
        return to_obscured.Invoke(null, new object[] { ToValue(text, plain_type) });
    }

    /// <summary>
    /// The implicit conversion into the type from the plain type it converts back to
    /// (ObscuredLong from long, ObscuredString from string, ...).
    /// </summary>
    static MethodInfo GetImplicitFromPlain(Type type)
    {
        MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static);

        Type plain_type = null;
        foreach (MethodInfo method in methods)
        {
            if (method.Name == "op_Implicit" && method.GetParameters()[0].ParameterType == type)
            {
                plain_type = method.ReturnType;
                break;
            }
        }

        foreach (MethodInfo method in methods)
        {
            if (method.Name == "op_Implicit" && method.ReturnType == type && method.GetParameters()[0].ParameterType == plain_type)
                return method;
        }

        throw new InvalidCastException(string.Format("CSVData: no conversion to {0}", type.Name));
    }

    /// <summary>
    /// A title data value (a string such as "1.02") as a float; 0 when it is not a number.
    /// </summary>
    public static float ObjectToFloat(object value)
    {
        float result = 0f;
        if (value == null)
            return result;

        float.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }
}
