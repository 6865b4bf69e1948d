/*
 * Stores one named configuration entry as a name, a value and a description, all untyped strings,
 * so turning SettingValue into numbers or flags is left to the caller.
 */
namespace TaoBao.Model
{
	/// <summary>
	/// SynchSetting:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class SynchSetting
	{
		public SynchSetting()
		{}
		#region Model
		private int id;
		private string settingName;
		private string settingValue;
		private string desc;
		public int Id
		{
			set{ id=value;}
			get{return id;}
		}
		/// <summary>
		/// 配置项
		/// </summary>
		public string SettingName
		{
			set{ settingName=value;}
			get{return settingName;}
		}
		/// <summary>
		/// 配置值
		/// </summary>
		public string SettingValue
		{
			set{ settingValue=value;}
			get{return settingValue;}
		}
		/// <summary>
		/// 描述
		/// </summary>
		public string Desc
		{
			set{ desc=value;}
			get{return desc;}
		}
		#endregion Model

	}
}
