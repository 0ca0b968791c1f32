/*
 * Plain data holder for one disease record: id, name, parent id, image path, remark and an
 * infectious flag.
 */
namespace VALRETIX.ReportLib.Entities
{
	/// <summary>
	/// 疾病
	/// </summary>
	public class  Epidemic
	{
        #region
        private int _epidemicid;
        private string _epidemicname;
        /// <summary>
        /// Points to the parent disease's id. Like every int field here it defaults to 0 when
        /// unset.
        /// </summary>
        private int _parentepidemicid;
        private string _imagepath;
        private string _remark;
        /// <summary>
        /// Stored as an int rather than a bool; which values mean what is not fixed by this class.
        /// </summary>
        private  int _infected;
        #endregion

        #region 属性定义
        /// <summary>
        /// 疾病编码
        /// </summary>
    	public int EpidemicID
    	{
    		get{ return _epidemicid;  }
    		set{  _epidemicid = value;  }
    	}

        /// <summary>
        /// 疾病名称
        /// </summary>
    	public string EpidemicName
    	{
    		get{ return _epidemicname;  }
    		set{  _epidemicname = value;  }
    	}

        /// <summary>
        /// 父级疾病编码
        /// </summary>
    	public int ParentEpidemicID
    	{
    		get{ return _parentepidemicid;  }
    		set{  _parentepidemicid = value;  }
    	}

        /// <summary>
        /// 图片路径
        /// </summary>
    	public string ImagePath
    	{
            get { return _imagepath; }
            set { _imagepath = value; }
    	}

        /// <summary>
        /// Remark
        /// </summary>
    	public string Remark
    	{
    		get{ return _remark;  }
    		set{  _remark = value;  }
    	}

        /// <summary>
        /// 是否是传染病
        /// </summary>
        public int Infected
        {
            get { return _infected; }
            set { _infected = value; }
        }
        #endregion
    }
}
