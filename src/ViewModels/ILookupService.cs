using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicantApp.Pages;

namespace ApplicantApp.ViewModels
{
	/// <summary>
	/// Lookup service interface
	/// </summary>
	public interface ILookupService
	{
		/// <summary>
		/// Gets Lookup datas by key
		/// </summary>
		/// <returns>List of lookup data</returns>
		Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword);
	}
}
