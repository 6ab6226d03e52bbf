/// <summary>
/// Mission progress. UserData.mission_list holds one Mission per MissionTable row, renewed from
/// the table when it is empty or its time (mssion_remain_time) has run out.
/// </summary>
public class MissionData
{
    public const float mission_time = 86400f;

    public static void ReportMission(MissionTable.KIND kind, int count, bool is_add)
    {
        if (UserData.Instance.mission_list.Count == 0 || UserData.Instance.mssion_remain_time <= 0)
            RenewMission();

        for (int i = 0; i < UserData.Instance.mission_list.Count; i++)
        {
            Mission mission = UserData.Instance.mission_list[i];
            if (mission.is_reward)
                continue;

            MissionTable table = CSVData.MissionList.Find(a => a.Index == mission.index);
            if (table == null || table.GetKind() != kind)
                continue;

            // is_add counts up (monsters, summons); otherwise the best value is kept (floor).
            if (is_add)
                mission.AddCount(count);
            else if (count > mission.count)
                mission.SetCount(count);
        }
    }

    public static void RenewMission()
    {
        UserData.Instance.mission_list.Clear();
        for (int i = 0; i < CSVData.MissionList.Count; i++)
        {
            MissionTable table = CSVData.MissionList[i];
            UserData.Instance.mission_list.Add(new Mission(table.Index, 0, table.Value));
        }

        UserData.Instance.mssion_remain_time = mission_time;
    }
}
