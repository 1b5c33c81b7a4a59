namespace NORDALIO.Log.Domain
{
    /// <summary>
    /// Holds logging settings with no defaults of its own: strings stay null and both flags false
    /// until assigned.
    /// </summary>
    public class LogDto
    {
        /// <summary>
        /// 是否启用elk
        /// </summary>
        public bool enable_elk { get; set; }
        /// <summary>
        /// elk地址
        /// </summary>
        public string elk_url { get; set; }
        /// <summary>
        /// 在索引库里创建自己的索引起始名
        /// </summary>
        public string elk_loghead { get; set; }
        /// <summary>
        /// 日志文件夹名
        /// </summary>
        public string log_dir { get; set; }
        /// <summary>
        /// 不显示abp日志
        /// </summary>
        public bool no_abplog { get; set; }
    }
}
