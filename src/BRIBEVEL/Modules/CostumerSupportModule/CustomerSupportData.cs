/*
 * Holds customer support module settings (repository name, proxy user and key, and an iOS log
 * level from 0 to 5) and exposes one lazily loaded shared copy through Data.
 */
using UnityEngine;

namespace BRIBEVEL.Modules.CostumerSupportModule
{
	public class CustomerSupportData : ModuleData
	{
		public string RepositoryName;
		public string ProxyUser;
		public string ProxyKey;

		[Range(0, 5), Header("0 = no log; 5 = verbose")]
		public int iOSLogLevel = 3;

		private static CustomerSupportData m_data;

		public static CustomerSupportData Data
		{
			get
			{
				if (m_data == null)
				{
					m_data = ModuleData.Load<CustomerSupportData>();
				}
				return m_data;
			}
		}
	}
}
