using System.Data;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据差异化下载: the rows of one table of the phone's offline package that changed after the
    /// device's last download. Table is the package's table name (case ignored). Base data is
    /// read through the edition and compared by update number (xiwamaxnumber); the Belrator_*
    /// tables are compared by change time (xiwamaxtime). An unknown table gives null.
    /// </summary>
    public class UpdateRalmevelCYDatabase
    {
        /// <summary>
        /// The cases that go through Edition need an edition name the manager can resolve.
        /// Otherwise Edition returns null and the call on it throws NullReferenceException. Those
        /// cases return whatever the edition method returns, which is why the result type is
        /// object.
        /// </summary>
        public object GetRalmevelCYDatabase(string EditionName, string DbName, string xiwamaxtime, string xiwamaxnumber, string Table)
        {
            // A null table is treated as empty and falls to default, which returns null. Trimming
            // and lowercasing let "PType " match "ptype".
            switch ((Table ?? "").Trim().ToLower())
            {
                case "ptype": return Edition(EditionName).GetPTypeCYList(DbName, xiwamaxnumber);
                case "btype": return Edition(EditionName).GetBTypeCYList(DbName, xiwamaxnumber);
                case "color": return Edition(EditionName).GetColorCYList(DbName, xiwamaxnumber);
                case "size": return Edition(EditionName).GetSIZECYList(DbName, xiwamaxnumber);
                case "sizegroup": return Edition(EditionName).GetSizeGroupCYList(DbName, xiwamaxnumber);
                case "sizegrouprelation": return Edition(EditionName).GetSizeGroupRelationCYList(DbName, xiwamaxnumber);
                case "ptypebarcode": return Edition(EditionName).GetPTypeBarCodeCYList(DbName, xiwamaxnumber);
                case "ptypeunit": return Edition(EditionName).GetPTypeUnitCYList(DbName, xiwamaxnumber);
                // This is the one Belrator table read through the edition by update number rather
                // than by change time.
                case "belrator_latitude": return Edition(EditionName).GetBelratorLatitudeCYList(DbName, xiwamaxnumber);
                // This table is also read through the edition, but it passes the change time, not
                // the update number.
                case "belrator_dealersuser": return Edition(EditionName).GetCYListDealers(DbName, xiwamaxtime);
                // These helpers return a DataSet, and only its first table is handed back. A new
                // helper instance is created on every call.
                case "belrator_sysdata": return new DBBelrator_Sysdata().GetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_userlimit": return new DbBelrator_UserLimit().GetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_userpricelimit": return new DbBelrator_UserLimit().GetPriceCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_pright": return new DbBelrator_PRight().GetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_kright": return new DbBelrator_PRight().GetCYkTYPEList(DbName, xiwamaxtime).Tables[0];
                case "belrator_eright": return new DbBelrator_PRight().GetCYeTYPEList(DbName, xiwamaxtime).Tables[0];
                case "belrator_aright": return new DbBelrator_PRight().GetCYATYPEList(DbName, xiwamaxtime).Tables[0];
                case "belrator_sright": return new DbBelrator_PRight().GetCYsTYPEList(DbName, xiwamaxtime).Tables[0];
                case "belrator_autosignset": return new DbBelrator_PromoBtype().GetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_promoetype": return new DbBelrator_PromoBtype().GetBelratorPromoEtypeCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_promoptype": return new DbBelrator_PromoBtype().GetBelratorPromoPtypeCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_promorule": return new DbBelrator_PromoBtype().GetBelratorPromoRuleCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_promorule_list": return new DbBelrator_PromoBtype().GetBelratorPromoRulelistCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_promostock": return new DbBelrator_PromoBtype().GetBelratorPromoStockCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_customersettype": return new DbBelrator_PromoBtype().GetBelratorCustomerSetTypeCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_customeruniontype": return new DbBelrator_PromoBtype().GetBelratorCustomerUnionTypeCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_embaicusplan": return new DbBelrator_PromoBtype().GetBelratorEmBaiCusPlanCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_embaicusplan_list": return new DbBelrator_PromoBtype().GetBelratorEmBaiCusPlanlistCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_ptypeclass": return new DbBelrator_PromoBtype().GetBelratorPtypeClassCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_ptypecollection": return new DbBelrator_PromoBtype().GetPtypeCollectionCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_userright": return new DbBelrator_PromoBtype().GetBelratorUserRightCYList(DbName, xiwamaxtime).Tables[0];
                // The dealer tables all come from RalmevelBtype and take the change time.
                case "belrator_dealerssright": return new RalmevelBtype().Belrator_DealersSRightDealers(DbName, xiwamaxtime).Tables[0];
                case "belrator_dealersaright": return new RalmevelBtype().BelratorDealersARightDealers(DbName, xiwamaxtime).Tables[0];
                case "belrator_dealerspright": return new RalmevelBtype().BelratorDealersPRightGetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_dealerssysdata": return new RalmevelBtype().GetBelrator_DealersSysdataListDealers(DbName, xiwamaxtime).Tables[0];
                case "belrator_dealersuserlimit": return new RalmevelBtype().BelratorDealersUserlimitGetCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_user": return new RalmevelBtype().GebelratorusertCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_units": return new RalmevelBtype().GetBelratorUnitsCYList(DbName, xiwamaxtime).Tables[0];
                case "belrator_btypelode": return new RalmevelBtype().GetAllCYLodeList(DbName, xiwamaxtime).Tables[0];
                case "belrator_btypecuslode": return new RalmevelBtype().GetAllCYCusLodeList(DbName, xiwamaxtime).Tables[0];
                case "belrator_bright": return new RalmevelBtype().GetwltbrightCYList(DbName, xiwamaxtime).Tables[0];
                default: return null;
            }
        }

        /// <summary>
        /// The instance comes from the manager's cache, so every request for the same edition name
        /// shares it.
        /// </summary>
        private static BasePhoneInterface Edition(string EditionName)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
        }
    }
}
