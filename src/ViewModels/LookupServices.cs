/*
 * Lets LookupSearchPage page through server lists through one ILookupService signature. Each
 * concrete service turns pageIndex, pageSize and keyword into its own request, reads the reply
 * with Read, and maps the rows through Item. Create then wraps those rows with the total count.
 * When Read gives null, the result is a count of 0 with an empty list. GetHandicappedReasons gets
 * its whole list in one call and does the filtering and paging itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Pages;
using ApplicantApp.Services.ApiModels.General;

namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// The lookup services that LookupSearchPage picks by its LookupServiceType. Each asks its
    /// ApiManager call for one zero-based page of rows matching the keyword; a failed call gives
    /// an empty page. Every row starts with the gray checkbox icon.
    /// </summary>
    public abstract class LookupServiceBase : BaseViewModel, ILookupService
    {
        /// <summary>
        /// TotalCount in the result is the number of matches across all pages, not the number of
        /// rows on this page.
        /// </summary>
        public abstract Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword);

        protected static LookupDataModel Create(int totalCount, IEnumerable<LookupItemModel> lookups)
        {
            // Null rows become an empty list, so Lookups is never null, and ToList runs the lazy
            // Select and its Item calls once, here.
            return new LookupDataModel { TotalCount = totalCount, Lookups = lookups?.ToList() ?? new List<LookupItemModel>() };
        }

        protected static LookupItemModel Item(Guid value, string text, string description = null)
        {
            // Description is optional; schools, sections and companies leave it null, while
            // qualifications, certifications and handicapped reasons fill it.
            return new LookupItemModel { Value = value, Text = text, Description = description, IconType = "ic_checkbox_gray.svg" };
        }
    }

    public class GetSchools : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            // pageIndex is sent as PageNumber and pageSize as PageCount, so paging is done on the
            // server.
            var result = await this.Read<GetSchoolsResponseModel>(await ApiManager.GetSchools(new GetSchoolsRequestModel { PageNumber = pageIndex, PageCount = pageSize, SearchKey = keyword }));
            // With a null result, ?. skips the Select and ?? gives a count of 0, so the page is
            // empty.
            return Create(result?.TotalRecordCount ?? 0, result?.Schools.Select(z => Item(z.Id, z.Name)));
        }
    }

    public class GetSchoolDivision : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            var result = await this.Read<GetSchoolSectionResponseModel>(await ApiManager.GetSchoolSection(new GetSchoolSectionRequestModel { PageNumber = pageIndex, PageCount = pageSize, SearchKey = keyword }));
            // Same shape as GetSchools; only the API call and the SchoolsSections list differ.
            return Create(result?.TotalRecordCount ?? 0, result?.SchoolsSections.Select(z => Item(z.Id, z.Name)));
        }
    }

    public class GetCompanies : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            var result = await this.Read<GetAccountsResponseModel>(await ApiManager.GetAccounts(new GetAccountsRequestModel { PageNumber = pageIndex, PageCount = pageSize, SearchKey = keyword }));
            return Create(result?.TotalRecordCount ?? 0, result?.Companies.Select(z => Item(z.Id, z.Name)));
        }
    }

    public class GetQualifications : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            var result = await this.Read<GetQualificationsResponseModel>(await ApiManager.GetQualifications(new GetQualificationsRequestModel { PageNumber = pageIndex, PageCount = pageSize, SearchKey = keyword }));
            // Qualifications use Value rather than Name as the row text, and they carry a
            // Description.
            return Create(result?.TotalRecordCount ?? 0, result?.Qualifications.Select(z => Item(z.Id, z.Value, z.Description)));
        }
    }

    public class GetCertifications : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            var result = await this.Read<GetCertificationsResponseModel>(await ApiManager.GetCertifications(new GetCertificationsRequestModel { PageNumber = pageIndex, PageCount = pageSize, SearchKey = keyword }));
            return Create(result?.TotalRecordCount ?? 0, result?.Certifications.Select(z => Item(z.Id, z.Value, z.Description)));
        }
    }

    /// <summary>
    /// The server sends every disability reason at once, so the keyword and the page are applied
    /// here.
    /// </summary>
    public class GetHandicappedReasons : LookupServiceBase
    {
        public override async Task<LookupDataModel> GetLookupDatas(int pageIndex, int pageSize, string keyword)
        {
            var result = await this.Read<GetHandicappedReasonsResponseModel>(await ApiManager.GetHandicappedReasons());
            // A null or empty keyword matches every row; otherwise a row matches when its Value
            // contains the keyword, ignoring case under the current culture, with a null Value
            // treated as empty.
            var matches = (result?.HandicappedReasons ?? new List<Services.ApiModels.LookupItemModel>())
                .Where(z => string.IsNullOrEmpty(keyword) || (z.Value ?? string.Empty).IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            // The count is taken before paging: with 23 matches, pageIndex 2 and pageSize 10,
            // Skip(20).Take(10) leaves 3 rows, and TotalCount is 23.
            return Create(matches.Count, matches.Skip(pageIndex * pageSize).Take(pageSize).Select(z => Item(z.Id, z.Value, z.Description)));
        }
    }
}
