/*
 * Drives the app through scripted taps, typing and picks on the sample applicant's application
 * pages, and checks both the screen text and the in-memory store behind it. Each test first calls
 * Open with a job name, which saves a token, starts the phone and taps into that job's application
 * from the applications tab. Later steps run against that page. Screens come back as lines of
 * control name, control type and quoted text, so assertions match exact lines or runs of lines
 * joined with NL. Application and Forms read what the pages wrote to the store, and Printed holds
 * output such as opened links and alerts.
 */
using System;
using System.IO;
using System.Linq;
using ApplicantApi;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class EvaluationTests : PhoneTest
    {
        /// <summary>
        /// Screens are split and joined with this separator, so expected runs of consecutive lines
        /// must be joined with it too.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Builds the id by appending one digit to a fixed prefix, so n must be 0 to 9. For
        /// example, n = 5 gives a1000000-0000-0000-0000-000000000005, while 10 would put 13 digits
        /// in the last group and Guid.Parse would throw. Single also throws unless exactly one
        /// application has that id.
        /// </summary>
        JobApplication Application(int n) => Store.Applications.Single(a => a.Id == Guid.Parse("a1000000-0000-0000-0000-00000000000" + n));

        /// <summary>
        /// Personal forms are keyed by applicant id. Company contacts, evaluation documents and
        /// preboardings are looked up by application id instead.
        /// </summary>
        PersonalForms Forms => Store.PersonalForms[Store.ApplicantByEmail("aday@example.com").Id];

        /// <summary>
        /// The page of the signed-in sample applicant's application to the job.
        /// </summary>
        string Open(string jobName)
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // Keeps only the job name lines of the applications tab, in screen order, so a job's
            // position in this list matches its position among those labels.
            var rows = Phone.Run("tap Başvurularım").Split(NL).Where(l => l.StartsWith("lbl_JobName ")).ToList();
            // IndexOf counts from zero while the tap selector counts from one, hence the +1: a job
            // on the second row is tapped as lbl_JobName#2. The line must match exactly, including
            // the quotes around the name.
            return Phone.Run("tap lbl_JobName#" + (rows.IndexOf("lbl_JobName Label \"" + jobName + "\"") + 1));
        }

        /// <summary>
        /// Writes a file whose content is a PDF header into the temp folder, overwriting any
        /// earlier file of that name, and returns a file step for Run that points at it. The tests
        /// put this step before the tap that uploads.
        /// </summary>
        static string File(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            System.IO.File.WriteAllText(path, "%PDF-1.4");
            return "file " + path;
        }

        [Fact]
        public void TheOfferShowsItsTermsAndOpensItsDetailPagesAndPopups()
        {
            string screen = Open("Saha Satış Temsilcisi");

            Assert.Contains(string.Join(NL, "lbl_PositionName Label \"Saha Satış Temsilcisi\"", "lbl_PositionLevel Label \"Uzman\""), screen);
            // The expected total is the sum of the listed items: 480.000 salary + 4 × 40.000 =
            // 160.000 + 12 × 1.500 = 18.000 + 12 × 1.000 = 12.000 gives 670.000.
            Assert.Contains(string.Join(NL, "lbl_TotalRevenueAmountText Label \"Toplam Yıllık Brüt Gelir\"", "lbl_TotalRevenueAmount Label \"670.000 TL \""), screen);
            Assert.Contains(string.Join(NL, "lbl_GrossSalaryAndSalaryCount Label \"Brüt 40.000 TL x 12\"", "lbl_AnnualGrossSalary Label \"480.000 TL \""), screen);
            Assert.Contains("lbl_PremiumAndSalaryCount Label \"Brüt 40.000 TL x 4\"", screen);
            Assert.Contains("lbl_LanguageSalaryAndCount Label \"Brüt 1.500 TL x 12\"", screen);
            Assert.Contains("lbl_CashImdentityAndCount Label \"Brüt 1.000 TL x 12\"", screen);

            // Each detail page or popup is left with back or stack_TopBack before the next one is
            // opened from the offer page.
            Assert.Contains("stack_Timeline/9 Label \"Uzman\"", Run("tap cimg_OpenMissionLevelPage", "show stack_Timeline"));
            Assert.Contains("lbl_Bonus1 Label \"40.000 TL / 30 x", Run("back", "tap cimg_OpenBonussesPage"));
            Assert.Contains("OtherRightsPopupPage/7 Label \"Yemek kartı: İş günü başına\"", Run("back", "tap stack_Benefits/5", "show OtherRightsPopupPage"));
            // Tapping the corporation and pension links leaves the detail page on top, as the
            // StartsWith checks show. The links appear instead as [open] lines in Printed, which
            // are checked at the end.
            Assert.StartsWith("HealthSystemDetailsPage", Run("back", "tap lbl_OpenHealtSystemDetail", "tap lbl_OpenCorporationList"));
            Assert.StartsWith("PensionSystemDetailsPage", Run("tap stack_TopBack", "tap lbl_OpenPensionSystemDetail", "tap lbl_OpenRalnemex"));
            Assert.StartsWith("HealthSystemDetailsPage", Run("back", "tap lbl_OpenHealtSystemDetail"));
            Assert.Contains("[open] https://careers.example/corporations", Printed());
            Assert.Contains("[open] https://careers.example/ralnemex", Printed());
        }

        [Fact]
        public void AMonthlyOfferShowsTheMonthlyGrossIncome()
        {
            Open("Muhasebe Uzman Yardımcısı");

            // For this monthly-paid job the total label reads monthly, and neither the annual
            // salary line nor the premium date frame is rendered.
            string screen = Phone.Run("tap stack_Offer");

            Assert.Contains(string.Join(NL, "lbl_TotalRevenueAmountText Label \"Toplam Aylık Brüt Gelir\"", "lbl_TotalRevenueAmount Label \"35.000 TL \"",
                "lbl_SalaryInWelvetoText Label \"Maaşlar ayda bir, yılda 12 kez ödenir.\""), screen);
            Assert.DoesNotContain("lbl_AnnualGrossSalary", screen);
            Assert.DoesNotContain("frame_DateOfPremium", screen);
        }

        [Fact]
        public void AStartDateGivesThisYearsBonusesFromTheServer()
        {
            Open("Saha Satış Temsilcisi");

            // The picked date is entered as year-month-day and shown as day.month.year. The box
            // then lists each bonus date followed by its amount.
            string screen = Run("tap stack_DateOfPremium", "date datepkc_Premium 2024-05-15", "show stack_PremiumBox");

            Assert.Contains("lbl_DateOfPremium Label \"15.05.2024\"", screen);
            Assert.Contains(string.Join(NL, "stack_PremiumBox/3 Label \"30.06.2024\"", "stack_PremiumBox/4 Label \"12.105,26 TL\"",
                "stack_PremiumBox/5 Label \"30.09.2024\"", "stack_PremiumBox/6 Label \"40.000 TL\""), screen);
        }

        [Fact]
        public void TheUsedNameAndAddressAreSavedAndTheContactsAreEditedOnTheirPages()
        {
            string screen = Open("Muhasebe Uzman Yardımcısı");
            Assert.Contains("stack_Body/28 Label \"Fatma Yılmaz\"", Phone.Run("show stack_Body"));

            // No save step follows the picks and typing, yet the next assertion reads them from
            // the store, so these fields are written as they change.
            Run("pick picker_NamedUser Ayşe", "pick picker_SurNamedUser Yılmaz", "type entry_Address Moda Cad. No:5 Kadıköy");
            Assert.Equal(("Ayşe", "Yılmaz", "Moda Cad. No:5 Kadıköy"), (Forms.UsedName, Forms.UsedSurname, Forms.Address));

            // Child 2 of the contact row is its edit icon, as the expected lines below show. Only
            // the first name and relation are changed, so the surname and phone stay as they were.
            screen = Run("tap stack_EmergencyContact/2", "type entry_Firstname Ali", "type entry_RelationLevel Babası", "tap stack_Update", "show stack_EmergencyContact");
            Assert.Contains(string.Join(NL, "stack_EmergencyContact/1 Label \"Ali Yılmaz\"", "stack_EmergencyContact/2 SvgCachedImage \"ic_edit.svg\"",
                "stack_EmergencyContact/3 Label \"+90 5329998877\"", "stack_EmergencyContact/4 Label \"Babası\""), screen);
            screen = Run("tap stack_EmergencyContact/2", "tap stack_Delete", "show stack_AddEmergencyContact");
            Assert.DoesNotContain("Ali Yılmaz", screen);
            screen = Run("tap frame_AddNewEmergencyContact", "type entry_Firstname Ece", "type entry_Lastname Kaya", "type entry_MobilePhone 5321234500",
                "type entry_RelationLevel Kardeşi", "tap stack_Add", "show stack_EmergencyContact");
            Assert.Contains("stack_EmergencyContact/1 Label \"Ece Kaya\"", screen);

            // Index trace: one company contact already exists with children 1 to 3, so the new one
            // takes 4 to 6 and /5 is its edit icon. Then /2 deletes the older contact, which
            // leaves Zeynep at 1 to 3 and a single stored contact. Lowercase input is shown
            // capitalised.
            screen = Run("tap frame_AddNewCompanyContact", "type entry_Firstname zeynep", "type entry_Lastname ak", "type entry_RelationLevel kuzeni", "tap stack_Add",
                "tap stack_CompanyContacts/5", "type entry_RelationLevel teyzesi", "tap stack_Update", "tap stack_CompanyContacts/2", "tap stack_Delete", "show stack_CompanyContacts");
            Assert.EndsWith(string.Join(NL, "stack_CompanyContacts/1 Label \"Zeynep Ak\"", "stack_CompanyContacts/2 SvgCachedImage \"ic_edit.svg\"",
                "stack_CompanyContacts/3 Label \"Teyzesi\""), screen);
            // Company contacts are stored per application, here application 5, which is the one
            // this job opens.
            Assert.Equal("Zeynep", Assert.Single(Store.CompanyContacts[Application(5).Id]).Name);
        }

        [Fact]
        public void TheSpouseAndTheOtherPersonalInformationAreAddedEditedAndRemoved()
        {
            Open("Muhasebe Uzman Yardımcısı");

            // The add page is opened once and left with back before it is reopened and filled. The
            // spouse is added as working, then edited to not working, which the Çalışmıyor line
            // confirms.
            string screen = Run("tap frame_AddNewSpouse", "back", "tap frame_AddNewSpouse", "type entry_Firstname can", "type entry_Lastname yılmaz", "tap stack_Working", "tap stack_Add",
                "tap stack_Spouse/2", "tap stack_NotWorking", "tap stack_Update", "show stack_Spouse");
            Assert.Contains(string.Join(NL, "stack_Spouse/1 Label \"Can Yılmaz\"", "stack_Spouse/2 SvgCachedImage \"ic_edit.svg\"", "stack_Spouse/3 Label \"Çalışmıyor\""), screen);
            Assert.DoesNotContain("stack_Spouse/", Run("tap stack_Spouse/2", "tap stack_Delete", "show stack_Spouse"));
            // IsNullOrEmpty accepts either a cleared or an unset name after the delete. The
            // missing-field test, where nothing was ever saved, expects null.
            Assert.True(string.IsNullOrEmpty(Forms.Spouse.SpouseName));

            // The illness answer is first yes with a description, then edited to no, so the shown
            // line reads Hayır.
            screen = Run("tap frame_AddNewOtherPersonal", "tap stack_NoRetired", "tap stack_YesIlness", "type entry_IlnessDescription astım", "pick picker_BloodGroup A Rh+",
                "tap stack_NoConvicted", "tap stack_NoMandatory", "tap stack_Add", "tap stack_OtherPersonal/2", "tap stack_NoIlness", "tap stack_Update", "show stack_OtherPersonal");
            Assert.Contains(string.Join(NL, "stack_OtherPersonal/1 Label \"Emekli: Hayır\"", "stack_OtherPersonal/2 SvgCachedImage \"ic_edit.svg\"",
                "stack_OtherPersonal/3 Label \"Kronik ya da ağır hastalık: Hayır\"", "stack_OtherPersonal/4 Label \"Kan grubu: A Rh+\""), screen);
            Assert.DoesNotContain("stack_OtherPersonal/", Run("tap stack_OtherPersonal/2", "tap stack_Delete", "show stack_OtherPersonal"));
            // Deleting the section clears the stored answers, checked here through the blood type.
            Assert.Null(Forms.OtherPersonalInformation.BloodType);
        }

        [Fact]
        public void AFormPageWithAMissingFieldSavesNothing()
        {
            Open("Muhasebe Uzman Yardımcısı");

            // Only the first name is entered, so Add is refused: the page stays open, the surname
            // field shows its error, and the store keeps a null spouse name.
            string screen = Run("tap frame_AddNewSpouse", "type entry_Firstname can", "tap stack_NotWorking", "tap stack_Add");

            Assert.StartsWith("AddOrUpdateApplicantSpousePage", screen);
            Assert.Contains("entry_Lastname BorderlessEntry placeholder \"\"" + NL + "lbl_SpouseSurnameError Label \"Bu alanı doldurmalısın\"", screen);
            Assert.Null(Forms.Spouse.SpouseName);
        }

        [Fact]
        public void AnEvaluationDocumentIsUploadedAndDeletedAndTheDescriptionsOpen()
        {
            Open("Muhasebe Uzman Yardımcısı");

            // Child 7 of the document list is the upload action, and once a file is in it becomes
            // the close icon that removes the file, as the next tap shows.
            string screen = Run(File("diploma.pdf"), "tap stack_RequiredDocuments/7", "show stack_RequiredDocuments");
            Assert.Contains(string.Join(NL, "stack_RequiredDocuments/5 Label \"Diploma *\"", "stack_RequiredDocuments/6 SvgCachedImage \"ic_info_darkgray.svg\"",
                "stack_RequiredDocuments/7 SvgCachedImage \"ic_close_gray.svg\"", "stack_RequiredDocuments/8 Label \"diploma.pdf\""), screen);
            // Index 1 is the second entry of this application's evaluation document list.
            Assert.Equal("diploma.pdf", Store.EvaluationDocuments[Application(5).Id][1].FileName);
            Assert.Contains("stack_RequiredDocuments/8 Label \"Henüz yüklemedin.\"", Run("tap stack_RequiredDocuments/7", "show stack_RequiredDocuments"));

            Assert.Contains("AllDocumentsDescriptionPage/11 Label \"Diploma: Son mezun olduğun okulun diploması ya da mezuniyet belgesi\"",
                Run("tap lbl_DocumentExplanation", "show AllDocumentsDescriptionPage"));
        }

        [Fact]
        public void ThePreboardingShowsTheStartBuddyAndTableAndTakesDocumentsAndTheBusinessCard()
        {
            // This job opens the preboarding page of application 6, with the buddy, the start date
            // and a table picture given as a stream.
            string screen = Open("Risk Analisti");
            Assert.Contains(string.Join(NL, "onBoardingBuddyNameSurname Label \"Deniz Aydın\"", "onBoardingBuddyEmail Label \"deniz.aydin@example.com\""), screen);
            Assert.Contains("jobStartDateText Label \"1 Nisan 2024 Pazartesi\"", screen);
            Assert.Contains("stack_TablePicture/1 Image \"(stream)\"", Phone.Run("show stack_TablePicture"));

            screen = Run(File("iban.pdf"), "tap stack_RequiredDocuments/3", "show stack_RequiredDocuments");
            Assert.Contains("stack_RequiredDocuments/4 Label \"iban.pdf\"", screen);
            Assert.Contains("stack_RequiredDocuments/4 Label \"Henüz yüklemedin.\"", Run("tap stack_RequiredDocuments/3", "show stack_RequiredDocuments"));
            Assert.Contains("DocumentDescriptionPopupPage/4 Label \"Maaşının yatacağı hesabın IBAN bilgisi\"", Run("tap stack_RequiredDocuments/2", "show DocumentDescriptionPopupPage"));

            // The business card page is opened and left once before being filled. The preferred
            // name is typed in lowercase and shown capitalised with the surname, and the phone
            // gets +90 with no space, unlike the emergency contact's number.
            screen = Run("back", "tap stack_UpdateBusinessCard", "back", "tap stack_UpdateBusinessCard", "type entry_PrefferedName ayşe nur", "tap stack_UsePhoneOnBoardingCard",
                "type entry_MobilePhone 5321234567", "tap stack_Approve", "show stack_BusinessCard");
            Assert.DoesNotContain("frame_UpdateBusinessCard", screen);
            Assert.Contains(string.Join(NL, "stack_BusinessCard/1 Label \"Ayşe Nur Yılmaz\"", "stack_BusinessCard/2 Label \"+905321234567\""), screen);
            // After approval the card frame is gone from the screen and the store marks the card
            // approved.
            Assert.True(Store.Preboardings[Application(6).Id].BusinessCard.IsApproved);
        }

        [Fact]
        public void CheckAndShareWithAnIncompleteFormAsksToFillItIn()
        {
            Open("Muhasebe Uzman Yardımcısı");

            // Moving on with the used name still empty raises an alert and marks the missing field
            // instead of changing page.
            string screen = Phone.Run("tap frame_MoveNextStep");

            Assert.Contains("[alert] Uyarı: Önce bu formu tam olarak doldurmalısın", Printed());
            Assert.Contains("lbl_NameUsedError Label \"Bu alanı doldurmalısın\"", screen);
            // The second stage's status code is expected to be 410 after the refused step; the
            // complete-form test expects 440 once the step succeeds.
            Assert.Equal(410, Application(5).Stages[1].SystemStatusCode);
        }

        [Fact]
        public void CheckAndShareWithTheFormsCompleteApprovesThemAndMovesTheTimelineOn()
        {
            // Fills every personal form field and adds an education record directly in the store
            // before Open, so the check-and-share step finds nothing missing.
            var applicant = Store.ApplicantByEmail("aday@example.com");
            var forms = Store.PersonalFormsOf(applicant);
            (forms.UsedName, forms.UsedSurname, forms.Address) = ("Ayşe", "Yılmaz", "Moda Cad. No:5 Kadıköy");
            (forms.Spouse.SpouseName, forms.Spouse.SpouseSurname) = ("Can", "Yılmaz");
            var other = forms.OtherPersonalInformation;
            (other.IsRetired, other.HasAnyCriticalIlness, other.BloodType, other.ConvictedPreviously, other.HasMandotaryDuty) = (false, false, 3, false, false);
            Store.EducationInfos.Add(new EducationInfo { ApplicantId = applicant.Id, ApplicantEducationInfoId = Guid.NewGuid(), EducationLevel = 50472, EducationStatus = 50128, HighSchoolName = "Kadıköy Anadolu Lisesi" });
            Open("Muhasebe Uzman Yardımcısı");

            // With complete forms the step opens the profile page instead of an alert, and that
            // page shows the stored address.
            string screen = Run("tap frame_MoveNextStep");
            Assert.StartsWith("ProfileUpdatePage", screen);
            Assert.Contains("lbl_UsedAddress Label \"Moda Cad. No:5 Kadıköy\"", screen);

            // Approving and continuing ends the step: the timeline title changes, the company
            // contact frame disappears, and the stage's code and CheckAndShare flag are updated in
            // the store.
            screen = Run("tap stack_ApproveInformation", "tap stack_Continue");

            Assert.Contains("lbl_HorizontalTitle Label \"Bilgilerini paylaştın\"", screen);
            Assert.DoesNotContain("frame_AddNewCompanyContact", screen);
            Assert.Equal((440, false), (Application(5).Stages[1].SystemStatusCode, Application(5).Stages[1].CheckAndShare));
        }
    }
}
