/*
 * Permission names the controllers use; each is also a policy name.
 */
namespace RenneVel.GeneralLedger;

public static class GeneralLedgerPermissions
{
    /// <summary>
    /// ManageRoles is built from Default, giving "GeneralLedger.ChartOfAccounts.ManageRoles".
    /// </summary>
    public static class ChartOfAccounts
    {
        public const string Default = "GeneralLedger.ChartOfAccounts";
        public const string ManageRoles = Default + ".ManageRoles";
    }

    public static class Journals
    {
        /// <summary>
        /// This name stands alone, with no Default parent constant.
        /// </summary>
        public const string PostRaw = "GeneralLedger.Journals.PostRaw";
    }

    public static class Posting
    {
        public const string Default = "GeneralLedger.Posting";
        /// <summary>
        /// Resolves to "GeneralLedger.Posting.Post". Reverse likewise ends in ".Reverse".
        /// </summary>
        public const string Post = Default + ".Post";
        public const string Reverse = Default + ".Reverse";
    }

    public static class Payables
    {
        /// <summary>
        /// Like PostRaw, a single constant with no Default.
        /// </summary>
        public const string ImportOpening = "GeneralLedger.Payables.ImportOpening";
    }
}
