namespace VALRETIX.ReportLib.Entities {
    /// <summary>
    /// 上报单位的级别
    /// </summary>
    public enum EnumUnitLevel {
        /// <summary>
        /// 省级
        /// </summary>
        Bereau=1,
        /// <summary>
        /// 市级
        /// </summary>
        City=2,
        /// <summary>
        /// 地区级
        /// </summary>
        Disctrict=3
    }

}
