namespace VALRETIX.ReportLib.BLL {
    /// <summary>
    /// 报表Excel列合并用的结构
    /// </summary>
    public struct CellData {
        /// <summary>
        /// Name of the target cell, paired with the value placed there when merging.
        /// </summary>
        public string cellName; // 单元格名称
        public string cellValue; // 单元格内容
    }
}
