// Plain stand-in for the EECS early-warning system, another product that this library calls: it
// works out a warning for an epidemic over the week before the given date, from its two inputs.
using System;
using System.Collections.Generic;

namespace EECS.Entities
{
    public class AlarmLevel
    {
        public int Level { get; set; }
    }

    public class AlarmModel
    {
        public string Name { get; set; }
        public AlarmLevel AlarmLevel { get; set; }
    }

    public class EpidemicAlarmResultItem : IComparable<EpidemicAlarmResultItem>
    {
        public string EpidemicName { get; set; }
        public int AlarmLevel { get; set; }
        public string AlarmModelAlas { get; set; }
        public List<AlarmModel> AlarmModelList { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>The higher warning first.</summary>
        public int CompareTo(EpidemicAlarmResultItem other)
        {
            return other.AlarmLevel.CompareTo(AlarmLevel);
        }
    }

    public class EpidemicAlarmResultSet : List<EpidemicAlarmResultItem>
    {
    }
}

namespace EECS.Business.PreAlarm
{
    using EECS.Entities;

    public class EpidemicAlarmManager
    {
        private readonly string _epidemicName;
        private readonly DateTime _date;

        public EpidemicAlarmManager(string epidemicName, DateTime date)
        {
            _epidemicName = epidemicName;
            _date = date;
        }

        public AlarmModel AlarmModel { get; private set; }
        public string AlarmModelAlas { get; private set; }
        public List<AlarmModel> AlarmModels { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }

        /// <summary>The week before the date; the level (1 to 4) cycles with the week of the year.</summary>
        public void PreAlarm()
        {
            EndDate = _date.Date;
            StartDate = EndDate.AddDays(-7);
            AlarmModel = new AlarmModel { Name = _epidemicName + "预警模型", AlarmLevel = new AlarmLevel { Level = (_date.DayOfYear / 7) % 4 + 1 } };
            AlarmModelAlas = AlarmModel.Name;
            AlarmModels = new List<AlarmModel> { AlarmModel };
        }
    }
}
