/*
 * Adds, edits and deletes profile entries through the wizard's forms, then checks the cards the
 * app draws and the records the Store keeps. Open reaches one section as the signed-in applicant,
 * and Run sends commands in order. show lists a container's children numbered from 1, so a card's
 * title, edit control and detail lines are asserted by position. Competences reads the store again
 * on every access, so each assertion sees the state left by the commands before it. The validation
 * tests check that an error label appears and that nothing is stored.
 */
using System;
using System.Linq;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    /// <summary>
    /// The profile wizard's experience, education and competence steps.
    /// </summary>
    public class CompetenceTests : PhoneTest
    {
        /// <summary>
        /// Signed in as the sample applicant, the wizard opened from the profile tab's section link.
        /// </summary>
        string Open(string section)
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            return Run("tap Profil", "tap " + section);
        }

        /// <summary>
        /// Looks the applicant up by email and fetches its competences again on each read.
        /// </summary>
        ApplicantApi.Competences Competences => Store.CompetencesOf(Store.ApplicantByEmail("aday@example.com"));

        [Fact]
        public void ExperienceIsAddedAsACardEditedAndDeleted()
        {
            Open("stack_OpenExperience");
            // The company comes from the lookup because the sector chosen offers one; StillWorking
            // leaves the end date open.
            Run("tap stack_AddNewExperience", "pick picker_WorkType Tam Zamanlı", "pick picker_Sector Bilişim",
                "tap frame_LookupCompany", "tap listView/2", "tap stack_Add", "type entry_Division Mobil Ekip", "type entry_Title Yazılım Uzmanı",
                "pick picker_Country Türkiye", "pick picker_City İstanbul", "pick picker_StartMonth Mart", "pick picker_StartYear 2020",
                "tap stack_StillWorking", "type entry_editor Mobil uygulamalar geliştirdim.", "tap stack_Add");
            string card = Run("show stack_Experiences");

            // Card children by position: 1 is the title, 2 the edit control tapped below, 3
            // company and division, 4 the date range, 5 city and country.
            Assert.Contains("stack_Experiences/1 Label \"Yazılım Uzmanı\"", card);
            Assert.Contains("stack_Experiences/3 Label \"Teknoloji Grubu - Mobil Ekip\"", card);
            // StillWorking makes the range end in the ongoing text instead of a month and year.
            Assert.Contains("stack_Experiences/4 Label \"Mart 2020 - Devam ediyor\"", card);
            Assert.Contains("stack_Experiences/5 Label \"İstanbul, Türkiye\"", card);
            // A sector without the companies lookup takes the company typed.
            Run("tap stack_Experiences/2", "pick picker_Sector Bankacılık", "type entry_Company Yatırım Bankası", "tap stack_Update");
            Assert.Contains("stack_Experiences/3 Label \"Yatırım Bankası - Mobil Ekip\"", Run("show stack_Experiences"));
            // /2 reopens the form, and stack_Delete removes the entry there.
            Run("tap stack_Experiences/2", "tap stack_Delete");
            // The store holds no experience at all afterwards, so the sample applicant had none.
            Assert.Empty(Store.WorkExperiences);
        }

        [Fact]
        public void AnEndDateBeforeTheStartShowsTheRangeError()
        {
            Open("stack_OpenExperience");
            // Picking an end month and year earlier than the start is enough to show the error;
            // nothing is submitted.
            string screen = Run("tap stack_AddNewExperience", "pick picker_StartMonth Mart", "pick picker_StartYear 2020",
                "pick picker_EndMonth Ocak", "pick picker_EndYear 2019");

            Assert.Contains("lbl_EndDateError Label \"Bitiş tarihi başlangıç tarihinden büyük olamaz.\"", screen);
        }

        [Fact]
        public void IHaveNoExperienceTogglesTheStatusOnTheServer()
        {
            Open("stack_OpenExperience");

            // The first tap turns the checkbox icon red and sets the flag on the server; the
            // second tap clears it.
            Assert.Contains("img_IHaveNoExperience SvgCachedImage \"ic_checkbox_red.svg\"", Run("tap stack_IHaveNoExperience"));
            Assert.True(Store.ApplicantByEmail("aday@example.com").NotHavingWorkExperience);
            Run("tap stack_IHaveNoExperience");
            Assert.False(Store.ApplicantByEmail("aday@example.com").NotHavingWorkExperience);
        }

        [Fact]
        public void EducationIsAddedFromTheLookupsEditedAndDeleted()
        {
            Open("stack_OpenEducations");
            // stack_KeepGoing marks the education as ongoing, so the end month and year are the
            // expected graduation. Text typed in the lookup's search field filters the list before
            // listView/4 is picked.
            Run("tap stack_AddNewEducation", "tap stack_Graduate", "pick picker_EducationType Örgün Öğretim", "pick picker_Country Türkiye",
                "tap stack_KeepGoing", "pick picker_EndMonth Haziran", "pick picker_EndYear 2027",
                "tap frame_LookupSchool", "type LookupSearchPage/4 Boğaziçi", "tap listView/4", "tap stack_Add",
                "tap frame_LookupDivision", "tap listView/6", "tap stack_Add", "tap stack_Add");
            string card = Run("show stack_Educations");

            // The new, ongoing education is listed before the sample one, so its card starts at
            // /1.
            Assert.Contains("stack_Educations/1 Label \"Boğaziçi Üniversitesi\"", card);
            Assert.Contains("stack_Educations/3 Label \"Yüksek Lisans - İktisat\"", card);
            // An ongoing entry shows the ongoing text followed by the expected month and year.
            Assert.Contains("stack_Educations/4 Label \"Devam Ediyor, Haziran 2027\"", card);
            Run("tap stack_Educations/2", "pick picker_EndYear 2028", "tap stack_Update");
            Assert.Contains("stack_Educations/4 Label \"Devam Ediyor, Haziran 2028\"", Run("show stack_Educations"));
            Run("tap stack_Educations/2", "tap stack_Delete");
            // Deleting the new card moves the sample education up to /1.
            Assert.Contains("stack_Educations/1 Label \"Orta Doğu Teknik Üniversitesi\"", Run("show stack_Educations"));
            // Only the sample education is left in the store.
            Assert.Single(Store.EducationInfos);
        }

        [Fact]
        public void AMissingSchoolShowsFillThisIn()
        {
            Open("stack_OpenEducations");
            // The high-school form is submitted with a country and an end date but no school.
            string screen = Run("tap stack_AddNewEducation", "tap stack_HighSchool", "pick picker_Country Türkiye", "tap stack_ToGraduate",
                "pick picker_EndMonth Haziran", "pick picker_EndYear 2013", "tap stack_Add");

            Assert.Contains("lbl_SchoolError Label \"Bu alanı doldurmalısın.\"", screen);
            Run("type entry_SchoolText Kadıköy Anadolu Lisesi", "tap stack_Add");
            // The sample education's card fills /1 to /4, so the new card's title is at /5.
            Assert.Contains("stack_Educations/5 Label \"Kadıköy Anadolu Lisesi\"", Run("show stack_Educations"));
        }

        [Fact]
        public void ForeignLanguageWithACertificateIsAddedEditedAndDeleted()
        {
            Open("stack_OpenCompetences");
            Run("tap stack_AddForeignLanguage", "pick picker_ForeignLanguage İngilizce", "pick picker_LanguageLevel İyi",
                "tap stack_IWantForeignLangugeDocument", "pick picker_LanguageCertification TOEFL IBT", "pick picker_ExpireYear 2023",
                "type entry_ScoreText 95", "tap stack_Add");
            string card = Run("show stack_ForeignLanguages");

            Assert.Contains("stack_ForeignLanguages/1 Label \"İngilizce\"", card);
            Assert.Contains("stack_ForeignLanguages/3 Label \"İyi\"", card);
            // The certificate line joins the certificate name, score and expiry year with dashes.
            Assert.Contains("stack_ForeignLanguages/4 Label \"TOEFL IBT - 95 - 2023\"", card);
            Run("tap stack_ForeignLanguages/2", "pick picker_LanguageLevel İleri", "tap stack_Update");
            Assert.Contains("stack_ForeignLanguages/3 Label \"İleri\"", Run("show stack_ForeignLanguages"));
            Run("tap stack_ForeignLanguages/2", "tap stack_Delete");
            // Deleting the card leaves no language entry in the store.
            Assert.Empty(Store.LanguageInfos);
        }

        [Fact]
        public void AZeroScoreShowsInvalidValue()
        {
            Open("stack_OpenCompetences");
            string screen = Run("tap stack_AddForeignLanguage", "pick picker_ForeignLanguage İngilizce", "pick picker_LanguageLevel İyi",
                "tap stack_IWantForeignLangugeDocument", "pick picker_LanguageCertification IELTS", "pick picker_ExpireYear 2023",
                "type entry_ScoreText 0", "tap stack_Add");

            // A score of 0 is rejected with the invalid-value error, and nothing is stored.
            Assert.Contains("lbl_ScoreError Label \"Geçersiz değer.\"", screen);
            Assert.Empty(Store.LanguageInfos);
        }

        [Fact]
        public void IDontKnowAForeignLanguageTogglesTheStatusOnTheServer()
        {
            Open("stack_OpenCompetences");

            // As with experience, the first tap sets the flag on the server and the second clears
            // it.
            Assert.Contains("img_IDontKnowForeingLanguage SvgCachedImage \"ic_checkbox_red.svg\"", Run("tap stack_IDontKnowForeingLanguage"));
            Assert.True(Store.ApplicantByEmail("aday@example.com").NotHavingLanguage);
            Run("tap stack_IDontKnowForeingLanguage");
            Assert.False(Store.ApplicantByEmail("aday@example.com").NotHavingLanguage);
        }

        [Fact]
        public void ExpertiseIsChosenWithStarsReratedAndRemoved()
        {
            Open("stack_OpenCompetences");
            // The sample applicant has SQL with four stars; Java gets three.
            Run("tap frame_AddExpertise", "type LookupSearchPage/4 Jav", "tap sroll_qualification/7", "tap stack_Add");
            string tags = Run("show flex_SelectedQualificationsItems");

            // The Java tag's label is at /8 and its star at /11 is shown red.
            Assert.Contains("flex_SelectedQualificationsItems/8 Label \"Java\"", tags);
            Assert.Contains("flex_SelectedQualificationsItems/11 SvgCachedImage \"ic_star_red.svg\"", tags);
            // Scores are in saved order: SQL's 4, then Java's 3.
            Assert.Equal(new[] { 4, 3 }, Competences.Qualifications.Select(q => q.Score));
            // SQL's edit icon searches SQL; its fifth star rates it 5 (saved after Java now).
            Run("tap flex_SelectedQualificationsItems/6", "tap sroll_qualification/9", "tap stack_Add");
            Assert.Equal(new[] { 3, 5 }, Competences.Qualifications.Select(q => q.Score));
            // With SQL now listed second, /14 falls in its tag and removes it; Java's tag moves up
            // to /1.
            Run("tap flex_SelectedQualificationsItems/14");
            Assert.Contains("flex_SelectedQualificationsItems/1 Label \"Java\"", Run("show flex_SelectedQualificationsItems"));
            Assert.Equal(new[] { 3 }, Competences.Qualifications.Select(q => q.Score));
        }

        [Fact]
        public void CertificatesAreChosenOrTypedAndRemoved()
        {
            Open("stack_OpenCompetences");
            // The first listView/2 picks a listed certificate; after text is typed in the search
            // field, the second listView/2 adds that text as a typed certificate.
            Run("tap frame_AddCertificate", "tap listView/2", "type LookupSearchPage/4 Kalite Yönetimi", "tap listView/2", "tap stack_Add");
            string tags = Run("show flex_SelectedCertificationItems");

            Assert.Contains("Label \"Certified Financial Analyst (CFA)\"", tags);
            Assert.Contains("Label \"Kalite Yönetimi\"", tags);
            // Typed certificates are kept by name in OtherCertifications, after the one the
            // applicant already had.
            Assert.Equal(new[] { "İlk Yardım Sertifikası", "Kalite Yönetimi" }, Competences.OtherCertifications);
            // /2 removes the Professional Scrum Master tag.
            Run("tap flex_SelectedCertificationItems/2");
            Assert.DoesNotContain("Professional Scrum Master", Run("show flex_SelectedCertificationItems"));
            // A single listed-certificate ID remains in the store.
            Assert.Equal(new[] { Guid.Parse("76000000-0000-0000-0000-000000000001") }, Competences.Certifications);
        }
    }
}
