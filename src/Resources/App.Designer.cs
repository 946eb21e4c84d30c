namespace CALRIRO.Registration.Web.Client.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class App {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal App() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALRIRO.Registration.Web.Client.Resources.App", typeof(App).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AcceptTermsAndConditions {
            get {
                return ResourceManager.GetString("AcceptTermsAndConditions", resourceCulture);
            }
        }
        
        public static string AccountNumber {
            get {
                return ResourceManager.GetString("AccountNumber", resourceCulture);
            }
        }
        
        public static string AllDone {
            get {
                return ResourceManager.GetString("AllDone", resourceCulture);
            }
        }
        
        public static string AlmostDone {
            get {
                return ResourceManager.GetString("AlmostDone", resourceCulture);
            }
        }
        
        public static string AppAvailable {
            get {
                return ResourceManager.GetString("AppAvailable", resourceCulture);
            }
        }
        
        public static string BackBtn {
            get {
                return ResourceManager.GetString("BackBtn", resourceCulture);
            }
        }
        
        public static string BankDetails {
            get {
                return ResourceManager.GetString("BankDetails", resourceCulture);
            }
        }
        
        public static string BankDetailsHint {
            get {
                return ResourceManager.GetString("BankDetailsHint", resourceCulture);
            }
        }
        
        public static string BankName {
            get {
                return ResourceManager.GetString("BankName", resourceCulture);
            }
        }
        
        public static string BrandNameAr_b {
            get {
                return ResourceManager.GetString("BrandNameAr_b", resourceCulture);
            }
        }
        
        public static string BrandNameAr_c {
            get {
                return ResourceManager.GetString("BrandNameAr_c", resourceCulture);
            }
        }
        
        public static string BrandNameEn_b {
            get {
                return ResourceManager.GetString("BrandNameEn_b", resourceCulture);
            }
        }
        
        public static string BrandNameEn_c {
            get {
                return ResourceManager.GetString("BrandNameEn_c", resourceCulture);
            }
        }
        
        public static string CancelBtn {
            get {
                return ResourceManager.GetString("CancelBtn", resourceCulture);
            }
        }
        
        public static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }
        
        public static string CompanyInfo {
            get {
                return ResourceManager.GetString("CompanyInfo", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        public static string CorporateBusiness {
            get {
                return ResourceManager.GetString("CorporateBusiness", resourceCulture);
            }
        }
        
        public static string CreateAccount {
            get {
                return ResourceManager.GetString("CreateAccount", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EnterMobileNumber {
            get {
                return ResourceManager.GetString("EnterMobileNumber", resourceCulture);
            }
        }
        
        public static string ExceededLimitError {
            get {
                return ResourceManager.GetString("ExceededLimitError", resourceCulture);
            }
        }
        
        public static string ExceededLimitError_Verification {
            get {
                return ResourceManager.GetString("ExceededLimitError_Verification", resourceCulture);
            }
        }
        
        public static string ExpiredOTPCode {
            get {
                return ResourceManager.GetString("ExpiredOTPCode", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string FullName_b {
            get {
                return ResourceManager.GetString("FullName_b", resourceCulture);
            }
        }
        
        public static string FullName_b_hint {
            get {
                return ResourceManager.GetString("FullName_b_hint", resourceCulture);
            }
        }
        
        public static string FullName_c {
            get {
                return ResourceManager.GetString("FullName_c", resourceCulture);
            }
        }
        
        public static string HolderName_b {
            get {
                return ResourceManager.GetString("HolderName_b", resourceCulture);
            }
        }
        
        public static string HolderName_c {
            get {
                return ResourceManager.GetString("HolderName_c", resourceCulture);
            }
        }
        
        public static string HomeBusiness {
            get {
                return ResourceManager.GetString("HomeBusiness", resourceCulture);
            }
        }
        
        public static string HomeInfo {
            get {
                return ResourceManager.GetString("HomeInfo", resourceCulture);
            }
        }
        
        public static string Iban {
            get {
                return ResourceManager.GetString("Iban", resourceCulture);
            }
        }
        
        public static string InValidIban {
            get {
                return ResourceManager.GetString("InValidIban", resourceCulture);
            }
        }
        
        public static string InvalidOTPCode {
            get {
                return ResourceManager.GetString("InvalidOTPCode", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string LoginFill {
            get {
                return ResourceManager.GetString("LoginFill", resourceCulture);
            }
        }
        
        public static string Message1200 {
            get {
                return ResourceManager.GetString("Message1200", resourceCulture);
            }
        }
        
        public static string Message1201 {
            get {
                return ResourceManager.GetString("Message1201", resourceCulture);
            }
        }
        
        public static string Message1202 {
            get {
                return ResourceManager.GetString("Message1202", resourceCulture);
            }
        }
        
        public static string Message702 {
            get {
                return ResourceManager.GetString("Message702", resourceCulture);
            }
        }
        
        public static string Message709 {
            get {
                return ResourceManager.GetString("Message709", resourceCulture);
            }
        }
        
        public static string Message711 {
            get {
                return ResourceManager.GetString("Message711", resourceCulture);
            }
        }
        
        public static string Message715 {
            get {
                return ResourceManager.GetString("Message715", resourceCulture);
            }
        }
        
        public static string Message718 {
            get {
                return ResourceManager.GetString("Message718", resourceCulture);
            }
        }
        
        public static string Message719 {
            get {
                return ResourceManager.GetString("Message719", resourceCulture);
            }
        }
        
        public static string Message732 {
            get {
                return ResourceManager.GetString("Message732", resourceCulture);
            }
        }
        
        public static string Message747 {
            get {
                return ResourceManager.GetString("Message747", resourceCulture);
            }
        }
        
        public static string MfMoreThanPay {
            get {
                return ResourceManager.GetString("MfMoreThanPay", resourceCulture);
            }
        }
        
        public static string MobileNumberMatched {
            get {
                return ResourceManager.GetString("MobileNumberMatched", resourceCulture);
            }
        }
        
        public static string MobileNumberNotMatched {
            get {
                return ResourceManager.GetString("MobileNumberNotMatched", resourceCulture);
            }
        }
        
        public static string MobileVerified {
            get {
                return ResourceManager.GetString("MobileVerified", resourceCulture);
            }
        }
        
        public static string MonthlyTransactionNumbers {
            get {
                return ResourceManager.GetString("MonthlyTransactionNumbers", resourceCulture);
            }
        }
        
        public static string MonthlyTransactionVolume {
            get {
                return ResourceManager.GetString("MonthlyTransactionVolume", resourceCulture);
            }
        }
        
        public static string NafathAuthorize {
            get {
                return ResourceManager.GetString("NafathAuthorize", resourceCulture);
            }
        }
        
        public static string NafathAuthorized {
            get {
                return ResourceManager.GetString("NafathAuthorized", resourceCulture);
            }
        }
        
        public static string NafathThreeMinutesHint {
            get {
                return ResourceManager.GetString("NafathThreeMinutesHint", resourceCulture);
            }
        }
        
        public static string Nationality {
            get {
                return ResourceManager.GetString("Nationality", resourceCulture);
            }
        }
        
        public static string NextlBtn {
            get {
                return ResourceManager.GetString("NextlBtn", resourceCulture);
            }
        }
        
        public static string NotVerifyNow {
            get {
                return ResourceManager.GetString("NotVerifyNow", resourceCulture);
            }
        }
        
        public static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }
        
        public static string OTPCode {
            get {
                return ResourceManager.GetString("OTPCode", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PasswordHint {
            get {
                return ResourceManager.GetString("PasswordHint", resourceCulture);
            }
        }
        
        public static string PasswordIsContain8Letter {
            get {
                return ResourceManager.GetString("PasswordIsContain8Letter", resourceCulture);
            }
        }
        
        public static string PasswordIsContainLowerLetter {
            get {
                return ResourceManager.GetString("PasswordIsContainLowerLetter", resourceCulture);
            }
        }
        
        public static string PasswordIsContainNumbers {
            get {
                return ResourceManager.GetString("PasswordIsContainNumbers", resourceCulture);
            }
        }
        
        public static string PasswordIsContainSpecialCharacter {
            get {
                return ResourceManager.GetString("PasswordIsContainSpecialCharacter", resourceCulture);
            }
        }
        
        public static string PasswordIsContainUpperLetter {
            get {
                return ResourceManager.GetString("PasswordIsContainUpperLetter", resourceCulture);
            }
        }
        
        public static string PasswordRequired {
            get {
                return ResourceManager.GetString("PasswordRequired", resourceCulture);
            }
        }
        
        public static string PasswordShouldContain {
            get {
                return ResourceManager.GetString("PasswordShouldContain", resourceCulture);
            }
        }
        
        public static string PersonId {
            get {
                return ResourceManager.GetString("PersonId", resourceCulture);
            }
        }
        
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        public static string PleaseCheckTermsAndConditions {
            get {
                return ResourceManager.GetString("PleaseCheckTermsAndConditions", resourceCulture);
            }
        }
        
        public static string PromoCode {
            get {
                return ResourceManager.GetString("PromoCode", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string SaudiVendorHint {
            get {
                return ResourceManager.GetString("SaudiVendorHint", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectBusiness {
            get {
                return ResourceManager.GetString("SelectBusiness", resourceCulture);
            }
        }
        
        public static string SelectCountry {
            get {
                return ResourceManager.GetString("SelectCountry", resourceCulture);
            }
        }
        
        public static string SelectRandomNumberHint {
            get {
                return ResourceManager.GetString("SelectRandomNumberHint", resourceCulture);
            }
        }
        
        public static string SendOtp {
            get {
                return ResourceManager.GetString("SendOtp", resourceCulture);
            }
        }
        
        public static string SidePage1Text {
            get {
                return ResourceManager.GetString("SidePage1Text", resourceCulture);
            }
        }
        
        public static string SidePage1Title {
            get {
                return ResourceManager.GetString("SidePage1Title", resourceCulture);
            }
        }
        
        public static string SidePage2Text {
            get {
                return ResourceManager.GetString("SidePage2Text", resourceCulture);
            }
        }
        
        public static string SidePage2Title {
            get {
                return ResourceManager.GetString("SidePage2Title", resourceCulture);
            }
        }
        
        public static string SidePage3Text {
            get {
                return ResourceManager.GetString("SidePage3Text", resourceCulture);
            }
        }
        
        public static string SidePage3Title {
            get {
                return ResourceManager.GetString("SidePage3Title", resourceCulture);
            }
        }
        
        public static string SomethingWrong {
            get {
                return ResourceManager.GetString("SomethingWrong", resourceCulture);
            }
        }
        
        public static string SpeedVerification {
            get {
                return ResourceManager.GetString("SpeedVerification", resourceCulture);
            }
        }
        
        public static string TermsAndConditions {
            get {
                return ResourceManager.GetString("TermsAndConditions", resourceCulture);
            }
        }
        
        public static string TermsText {
            get {
                return ResourceManager.GetString("TermsText", resourceCulture);
            }
        }
        
        public static string TheNationalIdUsedInNafathAppHint {
            get {
                return ResourceManager.GetString("TheNationalIdUsedInNafathAppHint", resourceCulture);
            }
        }
        
        public static string TransactionsNoMonthly {
            get {
                return ResourceManager.GetString("TransactionsNoMonthly", resourceCulture);
            }
        }
        
        public static string TransactionsNoMonthlyRange {
            get {
                return ResourceManager.GetString("TransactionsNoMonthlyRange", resourceCulture);
            }
        }
        
        public static string TransactionsValueMonthly {
            get {
                return ResourceManager.GetString("TransactionsValueMonthly", resourceCulture);
            }
        }
        
        public static string TransactionsValueMonthlyRange {
            get {
                return ResourceManager.GetString("TransactionsValueMonthlyRange", resourceCulture);
            }
        }
        
        public static string UserLoginInfo_b {
            get {
                return ResourceManager.GetString("UserLoginInfo_b", resourceCulture);
            }
        }
        
        public static string UserLoginInfo_c {
            get {
                return ResourceManager.GetString("UserLoginInfo_c", resourceCulture);
            }
        }
        
        public static string UserMobile_b {
            get {
                return ResourceManager.GetString("UserMobile_b", resourceCulture);
            }
        }
        
        public static string UserMobile_c {
            get {
                return ResourceManager.GetString("UserMobile_c", resourceCulture);
            }
        }
        
        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }
        
        public static string VerifyNow {
            get {
                return ResourceManager.GetString("VerifyNow", resourceCulture);
            }
        }
        
        public static string WorkEmail_b {
            get {
                return ResourceManager.GetString("WorkEmail_b", resourceCulture);
            }
        }
        
        public static string WorkEmail_c {
            get {
                return ResourceManager.GetString("WorkEmail_c", resourceCulture);
            }
        }
        
        public static string WorkNumber_b {
            get {
                return ResourceManager.GetString("WorkNumber_b", resourceCulture);
            }
        }
        
        public static string WorkNumber_c {
            get {
                return ResourceManager.GetString("WorkNumber_c", resourceCulture);
            }
        }
        
        public static string WorkNumber_hint {
            get {
                return ResourceManager.GetString("WorkNumber_hint", resourceCulture);
            }
        }
    }
}
