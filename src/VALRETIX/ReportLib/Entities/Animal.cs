/*
 * Holds one animal row as plain properties with no logic.
 */
namespace VALRETIX.ReportLib.Entities
{
    //动物基础表实体类
    public class Animal
    {
        #region Model
        private int _animalid;
        private string _animalname;
        private string _imagepath;
        private string _remark;
        /// <summary>
        /// This is an int, so a missing parent can only appear here as 0, while EditDataDAL queries
        /// treat both null and 0 as top level.
        /// </summary>
        private int _parentanimalid;

        public int AnimalID
        {
            set { _animalid = value; }
            get { return _animalid; }
        }

        public string AnimalName
        {
            set { _animalname = value; }
            get { return _animalname; }
        }

        public string ImagePath
        {
            set { _imagepath = value; }
            get { return _imagepath; }
        }

        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }

        public int ParentAnimalID
        {
            set { _parentanimalid = value; }
            get { return _parentanimalid; }
        }
        #endregion Model
    }
}
