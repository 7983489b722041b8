/*
 * Translates bill-type identifiers between the numeric codes each supported edition uses and the
 * English bill keys this program stores, always choosing the code table by an edition-name string.
 * GetBillType and GetBillTypeCM turn a numeric code into a key. GetBillTypeid goes the other way,
 * turning a key into the code for one edition. GetBillTypeName applies the code-to-key translation
 * to every row of a DataTable and keeps the untranslated name in a separate column. Every match is
 * an exact, case-sensitive string comparison, and no method keeps state between calls, so they can
 * be called in any order. The same code can stand for different keys in different edition groups,
 * so a code only has meaning together with its edition.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace DBUtility
{
    /// <summary>
    /// Holds only static methods and no fields, so each result depends only on the arguments passed
    /// in, and for GetBillTypeName on the table it receives. The edition names in the case lists
    /// act as the keys of several separate lookup tables. An edition name has to be added to the
    /// case list of every method that should know it, because the lists are not shared: CMBV13, for
    /// example, is listed in GetBillTypeid and GetBillTypeName but not in GetBillType or
    /// GetBillTypeCM.
    /// </summary>
    public class Billtype
    {

        
        /// <summary>
        /// 获取存库的票据类型
        /// </summary>
        /// <param name="EditionName"></param>
        /// <param name="BillType"></param>
        /// <param name="BillTypeName"></param>
        /// <returns></returns>
        public static string GetBillTypeCM(string EditionName, string BillType, string BillTypeName)
        {

            // Starts empty and stays empty unless a branch below assigns it. A caller therefore
            // gets "" both for an edition outside the CM list and for a CM code that no branch
            // names, and cannot tell the two cases apart from the return value alone.
            string Type = "";

            // Switching on a string is an ordinal, case-sensitive match, so "cmbv145" is not
            // recognized. A null EditionName matches no case label and goes to default without
            // throwing, so null also yields "".
            switch (EditionName)
            {
                // Only CM editions are handled by this method. CMBV13 is not in this list, so
                // codes from that edition always come back as "" here even though GetBillTypeid
                // accepts it.
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV170":
                case "CMBV165":
                case "CMBV145J":
                case "CMNET148":
                case "CMNET151":
                    // Codes are compared as whole strings, so "011" or " 11" does not match "11".
                    // The caller has to pass the code in exactly the form listed here, with no
                    // padding or leading zeros.
                    if (BillType == "11")
                    {
                        Type = "Sale";
                    }
                    else if (BillType == "150")
                    {
                        Type = "BuyOrder";
                    }
                    else if (BillType == "151")
                    {
                        Type = "SaleOrder";
                    }
                    else if (BillType == "34")
                    {
                        Type = "Buy";
                    }
                    else if (BillType == "6")
                    {
                        Type = "BuyBack";
                    }
                    else if (BillType == "45")
                    {
                        Type = "SaleBack";
                    }
                    else if (BillType == "142")
                    {
                        Type = "SaleBackChange";
                    }
                    else if (BillType == "17")
                    {
                        Type = "SameMove";
                    }
                    else if (BillType == "21")
                    {
                        Type = "DistinctMove";
                    }
                    else if (BillType == "35")
                    {
                        // For CM editions, 35 becomes CashBill. In the ERP-family table of
                        // GetBillType, CashBill comes from 158 instead, so the same key has a
                        // different source code per edition group.
                        Type = "CashBill";
                    }
                    else if (BillType == "100")
                    {
                        // Other in and out bills are read from 100 and 101 in this table.
                        // GetBillTypeid has ShopRetail on 100 for FZ editions, so 100 alone does
                        // not identify a bill without its edition.
                        Type = "OtherInBill";
                    }
                    else if (BillType == "101")
                    {
                        Type = "OtherOutBill";
                    }
                    else if (BillType == "4")
                    {
                        Type = "CollectionBill";
                    }
                    else if (BillType == "66")
                    {
                        Type = "PayBill";
                    }
                    else if (BillType == "93")
                    {
                        // 93 becomes OtherCollectionBill for CM editions. GetBillType's ERP and HH
                        // tables read 93 as QtsrBill, another case where the edition decides the
                        // key.
                        Type = "OtherCollectionBill";
                    }
                    else if (BillType == "36" && BillTypeName == "其他付款业务")
                    {
                        // 36 is the only code that also checks the bill name. It becomes
                        // OtherPayBill only when BillTypeName equals the Chinese label exactly;
                        // with any other name, including null, Type stays "". By contrast, the CM
                        // branch of GetBillType turns 36 into MoneyBill without looking at a name.
                        // Example: ("CMBV160", "36", "其他付款业务") returns "OtherPayBill", while
                        // ("CMBV160", "36", "x") returns "".
                        Type = "OtherPayBill";
                    }

                    // Leaves the switch with Type either set by one branch or still empty. C# does
                    // not allow falling through into the default label.
                    break;
                // Any edition not listed above, including null, lands here and returns "".
                default:
                    break;

            }

            // Returns the English key or "", and never null, so callers can test the result
            // against "" without a null check.
            return Type;

        }
        /// <summary>
        /// 获取存库的票据类型
        /// </summary>
        /// <param name="EditionName"></param>
        /// <param name="BillType"></param>
        /// <returns></returns>
        public static string GetBillType(string EditionName, string BillType)
        {

            // Uses the same empty-string contract as GetBillTypeCM: "" means either an edition
            // this method does not list or a code its edition's table does not contain.
            string Type = "";

            // Four edition groups are handled here, each with its own code table, and the edition
            // picks the table before the code is looked at. Example: code "158" gives "CashBill"
            // for "ERPA8Top90" but "" for "HHIIOrTop101", whose table has CashBill on "35".
            switch (EditionName)
            {
                // One table serves the ERPA8, ERPV3II, food, SYLS, QFBJ and QPTopV40 editions.
                // GetBillTypeid and GetBillTypeName split these same editions into several tables,
                // so a change to a code here needs matching changes in those methods to keep the
                // directions in step.
                case "ERPA8Top90":
                case "ERPV3IITop90":
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "FoodTopV94":
                case "SYLSV90":
                case "QFBJII74":
                case "QFBJII80":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top97":
                case "ERPA8Top98":
                case "ERPA8Top981":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop98":
                case "ERPV3IITop981":
                case "ERPV3IITop96":
                case "QPTopV40":

                    // The first matching branch wins and later branches are not tested. In this
                    // group every code appears only once, so the order of the branches does not
                    // change any result.
                    if (BillType == "11")
                    {
                        Type = "Sale";
                    }
                    else if (BillType == "93")
                    {
                        // For this group and for HH, 93 becomes QtsrBill. The CM table further
                        // down reads 93 as OtherCollectionBill instead.
                        Type = "QtsrBill";
                    }
                    else if (BillType == "301")
                    {
                        // Orders use 301 for BuyOrder and 300 for SaleOrder in this group. HH and
                        // FZ use 7 and 8, and CM uses 150 and 151, so order codes are the clearest
                        // sign of which table applies.
                        Type = "BuyOrder";
                    }
                    else if (BillType == "300")
                    {
                        Type = "SaleOrder";
                    }
                    else if (BillType == "34")
                    {
                        Type = "Buy";
                    }
                    else if (BillType == "6")
                    {
                        Type = "BuyBack";
                    }
                    else if (BillType == "45")
                    {
                        Type = "SaleBack";
                    }
                    else if (BillType == "160")
                    {
                        // SaleBackChange is read from 160 in this group and in FZ, but from 142 in
                        // HH and CM.
                        Type = "SaleBackChange";
                    }
                    else if (BillType == "17")
                    {
                        Type = "SameMove";
                    }
                    else if (BillType == "21")
                    {
                        Type = "DistinctMove";
                    }
                    else if (BillType == "36")
                    {
                        // 36 becomes MoneyBill here. Each of the four groups has a branch for 36.
                        Type = "MoneyBill";
                    }
                    else if (BillType == "158")
                    {
                        Type = "CashBill";
                    }
                    else if (BillType == "201")
                    {
                        Type = "OtherInBill";
                    }
                    else if (BillType == "202")
                    {
                        Type = "OtherOutBill";
                    }
                    else if (BillType == "4")
                    {
                        Type = "CollectionBill";
                    }
                    else if (BillType == "66")
                    {
                        Type = "PayBill";
                    }
                    else if (BillType == "190")
                    {
                        // YufuPayBill (190) and MaintainBill (178) appear only in this group's
                        // table, so the HH, CM and FZ editions return "" for these two codes.
                        Type = "YufuPayBill";
                    }
                    else if (BillType == "178")
                    {
                        Type = "MaintainBill";
                    }
                    // Ends this group. C# would reject the code at compile time if control could
                    // run on into the HH labels.
                    break;
                case "HHIIOrTop101":
                case "HHIIOrTop125":
                case "HHIIOrTop126":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                case "HHIIOrTop110":
                case "HHIIOrTop120":
                case "HHPuJI916":
                case "HHPuJI120":
                    // HH editions share one table. It differs from the ERP table in its order
                    // codes (7/8), SaleBackChange (142), CashBill (35) and other in/out bills
                    // (126/139), and it adds CZDBill and SCZZBill.
                    if (BillType == "11")
                    {
                        Type = "Sale";
                    }
                    else if (BillType == "93")
                    {
                        Type = "QtsrBill";
                    }
                    else if (BillType == "7")
                    {
                        // In the HH group 7 is BuyOrder and 8 is SaleOrder. The FZ group below
                        // reads the two codes the same way.
                        Type = "BuyOrder";
                    }
                    else if (BillType == "8")
                    {
                        Type = "SaleOrder";
                    }
                    else if (BillType == "34")
                    {
                        Type = "Buy";
                    }
                    else if (BillType == "6")
                    {
                        Type = "BuyBack";
                    }
                    else if (BillType == "45")
                    {
                        Type = "SaleBack";
                    }
                    else if (BillType == "142")
                    {
                        Type = "SaleBackChange";
                    }
                    else if (BillType == "17")
                    {
                        Type = "SameMove";
                    }
                    else if (BillType == "21")
                    {
                        Type = "DistinctMove";
                    }
                    else if (BillType == "36")
                    {
                        Type = "MoneyBill";
                    }
                    else if (BillType == "35")
                    {
                        Type = "CashBill";
                    }
                    else if (BillType == "126")
                    {
                        Type = "OtherInBill";
                    }
                    else if (BillType == "139")
                    {
                        Type = "OtherOutBill";
                    }
                    else if (BillType == "4")
                    {
                        Type = "CollectionBill";
                    }
                    else if (BillType == "66")
                    {
                        Type = "PayBill";
                    }
                    else if (BillType == "16")
                    {
                        // CZDBill (16) and SCZZBill (19) are produced only for the HH group.
                        // GetBillTypeid's HH table turns both keys back into 16 and 19, so for
                        // these editions the two keys survive a round trip.
                        Type = "CZDBill";
                    }
                    else if (BillType == "19")
                    {
                        Type = "SCZZBill";
                    }

                    break;
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV165":
                case "CMBV170":
                case "CMBV145J":
                case "CMNET148":
                case "CMNET151":
                    // This CM table takes no bill name. Because the MoneyBill branch comes first,
                    // code 36 becomes MoneyBill on this path whatever the caller's bill, which is
                    // how this method differs from GetBillTypeCM.
                    if (BillType == "11")
                    {
                        Type = "Sale";
                    }
                    else if (BillType == "150")
                    {
                        // CM orders use 150 for BuyOrder and 151 for SaleOrder; GetBillTypeid and
                        // GetBillTypeName use the same pair for CM editions.
                        Type = "BuyOrder";
                    }
                    else if (BillType == "151")
                    {
                        Type = "SaleOrder";
                    }
                    else if (BillType == "34")
                    {
                        Type = "Buy";
                    }
                    else if (BillType == "6")
                    {
                        Type = "BuyBack";
                    }
                    else if (BillType == "45")
                    {
                        Type = "SaleBack";
                    }
                    else if (BillType == "142")
                    {
                        Type = "SaleBackChange";
                    }
                    else if (BillType == "17")
                    {
                        Type = "SameMove";
                    }
                    else if (BillType == "21")
                    {
                        Type = "DistinctMove";
                    }
                    else if (BillType == "36")
                    {
                        Type = "MoneyBill";
                    }
                    else if (BillType == "35")
                    {
                        // CashBill is 35 for CM, the same as HH and unlike the 158 of the ERP and
                        // FZ groups.
                        Type = "CashBill";
                    }
                    else if (BillType == "100")
                    {
                        Type = "OtherInBill";
                    }
                    else if (BillType == "101")
                    {
                        Type = "OtherOutBill";
                    }
                    else if (BillType == "4")
                    {
                        Type = "CollectionBill";
                    }
                    else if (BillType == "66")
                    {
                        Type = "PayBill";
                    }
                    else if (BillType == "93")
                    {
                        // 93 becomes OtherCollectionBill for CM, as in GetBillTypeCM, and
                        // GetBillTypeid sends OtherCollectionBill back as 93 for the same
                        // editions.
                        Type = "OtherCollectionBill";
                    }
                    else if (BillType == "36")
                    {
                        Type = "OtherPayBill";
                    }
                    break;
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII96":
                case "FZNetII95":
                case "FZNetII97":
                case "FZNetII98":
                case "FZSIIV88":
                case "FZSIIV87":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZPJ58":
                case "FZBANV58":
                case "FZBANV30":
                case "FZBANV55":
                case "FZSIIV30":
                case "FZSIIV80":
                    // In the FZ group, orders use 7/8 as in HH, while SaleBackChange, CashBill and
                    // the other in/out bills use the ERP codes 160, 158, 201 and 202. There is no
                    // branch for 93, so QtsrBill is never produced for FZ editions by this method.
                    if (BillType == "11")
                    {
                        Type = "Sale";
                    }
                    else if (BillType == "7")
                    {
                        Type = "BuyOrder";
                    }
                    else if (BillType == "8")
                    {
                        Type = "SaleOrder";
                    }
                    else if (BillType == "34")
                    {
                        Type = "Buy";
                    }
                    else if (BillType == "6")
                    {
                        Type = "BuyBack";
                    }
                    else if (BillType == "45")
                    {
                        Type = "SaleBack";
                    }
                    else if (BillType == "160")
                    {
                        Type = "SaleBackChange";
                    }
                    else if (BillType == "17")
                    {
                        Type = "SameMove";
                    }
                    else if (BillType == "21")
                    {
                        Type = "DistinctMove";
                    }
                    else if (BillType == "36")
                    {
                        Type = "MoneyBill";
                    }
                    else if (BillType == "158")
                    {
                        Type = "CashBill";
                    }
                    else if (BillType == "201")
                    {
                        Type = "OtherInBill";
                    }
                    else if (BillType == "202")
                    {
                        Type = "OtherOutBill";
                    }
                    else if (BillType == "4")
                    {
                        Type = "CollectionBill";
                    }
                    else if (BillType == "66")
                    {
                        Type = "PayBill";
                    }
                    break;

                // Editions named only in GetBillTypeName, such as "HH2008V60" or "CMBV13", end
                // here and return "".
                default:
                    break;

            }

            // Returns the key or "", never null.
            return Type;

        }
        /// <summary>
        /// 获得服务器对应的存储表名称
        /// </summary>
        /// <param name="BillType"></param>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public static string GetBillTypeid(string BillType, string EditionName)
        {
            // This is the reverse direction: it takes an English key and returns the code string
            // for the edition. The parameters are in the opposite order to GetBillType, with key
            // first and edition second. If the arguments are swapped, the key is looked up as an
            // edition, matches no case and returns "" without any error.
            string billtype = "";
            // The edition groups here are finer than in GetBillType. QPTopV40 and the
            // food/SYLS/QFBJ editions have tables of their own, and CMBV13 is accepted alongside
            // the other CM editions.
            switch (EditionName)
            {
                // QPTopV40 knows only a short list of keys. Any other key, such as "MoneyBill" or
                // "DistinctMove", returns "" for this edition.
                case "QPTopV40":
                    if (BillType == "MaintainBill")
                    {
                        // In this method, MaintainBill has a code only for QPTopV40; every other
                        // edition returns "" for it.
                        billtype = "178";
                    }
                    else if (BillType == "QtsrBill")
                    {
                        billtype = "93";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "Sale")
                    {
                        billtype = "11";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "BuyOrder")
                    {
                        billtype = "301";
                    }
                    else if (BillType == "SaleOrder")
                    {
                        billtype = "300";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "17";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "CashBill")
                    {
                        billtype = "158";
                    }
                    else if (BillType == "Retail")//零售
                    {
                        // Retail codes depend on the group: 305 for QPTopV40 and ERP, 12 for FZ,
                        // HH and CM, and 1511 for the food group. GetBillType never produces
                        // "Retail", so in that direction only GetBillTypeName turns these codes
                        // back into the key.
                        billtype = "305";
                    }
                    break;
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII96":
                case "FZNetII95":
                case "FZNetII97":
                case "FZNetII98":
                case "FZSIIV88":
                case "FZSIIV87":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZBANV30":
                case "FZPJ58":
                case "FZBANV58":
                case "FZBANV55":
                    // FZ editions know several keys that no other group here knows: SendOrder
                    // (211), DistinctPick (222), DistinctPickOrder (221), ShopRetail (100) and
                    // SamePick. GetBillTypeName maps each of these codes back to the same key for
                    // both of its FZ case lists.
                    if (BillType == "Sale")
                    {
                        billtype = "11";
                    }
                    else if (BillType == "BuyOrder")
                    {
                        billtype = "7";
                    }
                    else if (BillType == "SaleOrder")
                    {
                        billtype = "8";
                    }
                    else if (BillType == "SendOrder")//送货单
                    {
                        billtype = "211";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "DistinctPick")//异电提货单
                    {
                        billtype = "222";
                    }
                    else if (BillType == "DistinctPickOrder")//异电提货预订单
                    {
                        billtype = "221";
                    }
                    else if (BillType == "SaleBackChange")
                    {
                        // For FZ, SaleBackChange is sent as 24, and GetBillTypeName reads 24 back
                        // as SaleBackChange for FZ editions.
                        billtype = "24";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "17";
                    }
                    else if (BillType == "DistinctMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "MoneyBill")
                    {
                        billtype = "36";
                    }
                    else if (BillType == "CashBill")
                    {
                        billtype = "158";
                    }
                    else if (BillType == "OtherInBill")
                    {
                        billtype = "201";
                    }
                    else if (BillType == "OtherOutBill")
                    {
                        billtype = "202";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "PayBill")
                    {
                        billtype = "66";
                    }
                    else if (BillType == "Retail")
                    {
                        billtype = "12";
                    }
                    else if (BillType == "ShopRetail")
                    {
                        // ShopRetail uses 100 for FZ. In the CM tables of GetBillTypeCM and
                        // GetBillType, 100 means OtherInBill, so the code identifies the bill only
                        // together with the edition.
                        billtype = "100";
                    }
                    else if (BillType == "SamePick")//快递提货
                    {
                        // SamePick depends on the exact edition within the FZ group: FZNetII97 and
                        // FZNetII98 get 226, and every other FZ edition gets 218. Example:
                        // ("SamePick", "FZNetII96") returns "218", while ("SamePick", "FZNetII98")
                        // returns "226". GetBillTypeName reads both codes as SamePick, so either
                        // one maps back to the key.
                        if (EditionName == "FZNetII97" || EditionName == "FZNetII98")
                        {
                            billtype = "226";
                        }
                        else
                        {
                            billtype = "218";
                        }

                    }
                    break;
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "FoodTopV94":
                case "SYLSV90":
                case "QFBJII74":
                case "QFBJII80":
                    // The food, SYLS and QFBJ editions share the ERP codes here, except CashBill,
                    // which is 35, and Retail, which is 1511.
                    if (BillType == "Sale")
                    {
                        billtype = "11";
                    }
                    else if (BillType == "QtsrBill")
                    {
                        billtype = "93";
                    }
                    else if (BillType == "BuyOrder")
                    {
                        billtype = "301";
                    }
                    else if (BillType == "SaleOrder")
                    {
                        billtype = "300";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "SaleBackChange")
                    {
                        billtype = "160";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "17";
                    }
                    else if (BillType == "DistinctMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "MoneyBill")
                    {
                        billtype = "36";
                    }
                    else if (BillType == "CashBill")
                    {
                        billtype = "35";
                    }
                    else if (BillType == "OtherInBill")
                    {
                        billtype = "201";
                    }
                    else if (BillType == "OtherOutBill")
                    {
                        billtype = "202";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "PayBill")
                    {
                        billtype = "66";
                    }
                    else if (BillType == "Retail")//零售二联单
                    {
                        // 1511 is the Retail code for this group, and GetBillTypeName maps 1511
                        // back to Retail for the same editions.
                        billtype = "1511";
                    }
                    break;
                case "ERPA8Top90":
                case "ERPV3IITop90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top97":
                case "ERPA8Top98":
                case "ERPA8Top981":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop98":
                case "ERPV3IITop981":
                case "ERPV3IITop96":
                    // For ERPA8 and ERPV3II editions, every key QPTopV40 also knows gets the same
                    // code as for QPTopV40. This table adds the in/out, money, pay, distinct-move,
                    // SaleBackChange and YufuPayBill codes.
                    if (BillType == "Sale")//销售
                    {
                        billtype = "11";
                    }
                    else if (BillType == "BuyOrder")//采购订单
                    {
                        billtype = "301";
                    }
                    else if (BillType == "SaleOrder")//销售订单
                    {
                        billtype = "300";
                    }
                    else if (BillType == "QtsrBill")//其他收入
                    {
                        billtype = "93";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "Retail")//零售  
                    {
                        billtype = "305";
                    }
                    else if (BillType == "SaleBackChange")
                    {
                        billtype = "160";
                    }
                    else if (BillType == "Retail")
                    {
                        billtype = "305";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "17";
                    }
                    else if (BillType == "DistinctMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "MoneyBill")
                    {
                        billtype = "36";
                    }
                    else if (BillType == "CashBill")
                    {
                        // CashBill goes out as 158 for these editions, and GetBillTypeName reads
                        // 158 back as CashBill for both of its ERP case lists.
                        billtype = "158";
                    }
                    else if (BillType == "OtherInBill")
                    {
                        billtype = "201";
                    }
                    else if (BillType == "OtherOutBill")
                    {
                        billtype = "202";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "PayBill")
                    {
                        billtype = "66";
                    }
                    else if (BillType == "YufuPayBill")
                    {
                        // YufuPayBill is sent as 190, the code GetBillType reads as YufuPayBill
                        // for these editions, so this key survives a round trip.
                        billtype = "190";
                    }
                    break;
                case "HHIIOrTop101":
                case "HHIIOrTop125":
                case "HHIIOrTop126":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                case "HHIIOrTop110":
                case "HHIIOrTop120":
                case "HHPuJI916":
                case "HHPuJI120":
                    // HH editions use 7/8 for orders, 142 for SaleBackChange, 35 for CashBill and
                    // 126/139 for other in/out bills, the same codes GetBillType's HH table reads.
                    // This table also has Retail on 12.
                    if (BillType == "Sale")
                    {
                        billtype = "11";
                    }
                    else if (BillType == "QtsrBill")
                    {
                        billtype = "93";
                    }
                    else if (BillType == "BuyOrder")
                    {
                        billtype = "7";
                    }
                    else if (BillType == "SaleOrder")
                    {
                        billtype = "8";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "SaleBackChange")
                    {
                        billtype = "142";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "17";
                    }
                    else if (BillType == "DistinctMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "MoneyBill")
                    {
                        billtype = "36";
                    }
                    else if (BillType == "CashBill")
                    {
                        billtype = "35";
                    }
                    else if (BillType == "OtherInBill")
                    {
                        billtype = "126";
                    }
                    else if (BillType == "OtherOutBill")
                    {
                        billtype = "139";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "PayBill")
                    {
                        billtype = "66";
                    }
                    else if (BillType == "CZDBill")
                    {
                        // CZDBill and SCZZBill go out as 16 and 19, the codes GetBillType's HH
                        // table turns back into these keys.
                        billtype = "16";
                    }
                    else if (BillType == "SCZZBill")
                    {
                        billtype = "19";
                    }
                    else if (BillType == "Retail")
                    {
                        billtype = "12";
                    }

                    break;
                // CM editions, with CMBV13 added. GetBillTypeName also lists CMBV13, but
                // GetBillType and GetBillTypeCM do not.
                case "CMBV13":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV165":
                case "CMBV170":
                case "CMBV145J":
                case "CMNET148":
                case "CMNET151":
                    if (BillType == "Sale")
                    {
                        // Sale, Buy, BuyBack and SaleBack use 11, 34, 6 and 45 in every table of
                        // this method, so only the remaining keys differ by edition.
                        billtype = "11";
                    }
                    else if (BillType == "BuyOrder")
                    {
                        billtype = "150";
                    }
                    else if (BillType == "SaleOrder")
                    {
                        billtype = "151";
                    }
                    else if (BillType == "Buy")
                    {
                        billtype = "34";
                    }
                    else if (BillType == "BuyBack")
                    {
                        billtype = "6";
                    }
                    else if (BillType == "SaleBack")
                    {
                        billtype = "45";
                    }
                    else if (BillType == "SaleBackChange")
                    {
                        billtype = "142";
                    }
                    else if (BillType == "SameMove")
                    {
                        // For CM, SameMove is sent as 21, and GetBillTypeName reads both 21 and 48
                        // back as SameMove for CM editions.
                        billtype = "21";
                    }
                    else if (BillType == "SameMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "DistinctMove")
                    {
                        billtype = "21";
                    }
                    else if (BillType == "MoneyBill")
                    {
                        billtype = "36";
                    }
                    else if (BillType == "CashBill")
                    {
                        billtype = "35";
                    }
                    else if (BillType == "Retail")
                    {
                        billtype = "12";
                    }
                    else if (BillType == "CollectionBill")
                    {
                        billtype = "4";
                    }
                    else if (BillType == "PayBill")
                    {
                        billtype = "66";
                    }
                    else if (BillType == "OtherOutBill")
                    {
                        // Other out and in bills use 140 and 141 for CM, and GetBillTypeName's CM
                        // table maps these two codes back to OtherOutBill and OtherInBill.
                        billtype = "140";
                    }
                    else if (BillType == "OtherInBill")
                    {
                        billtype = "141";
                    }
                    else if (BillType == "OtherCollectionBill")
                    {
                        // OtherCollectionBill goes out as 93 and OtherPayBill as 36. MoneyBill
                        // also goes out as 36 for CM, so a 36 code alone does not say which of the
                        // two it was, and GetBillTypeCM has to check the bill name to produce
                        // OtherPayBill.
                        billtype = "93";
                    }
                    else if (BillType == "OtherPayBill")
                    {
                        billtype = "36";
                    }
                    break;
                // An unknown edition or a null edition ends here and returns "".
                default:
                    break;

            }

            // Returns the code string or "", never null. Callers that parse it as a number need to
            // handle "" first.
            return billtype;

        }

        /// <summary>
        /// 获取需要上传的和票据名称
        /// </summary>
        /// <param name="EditionName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DataTable GetBillTypeName(string EditionName, DataTable dt)
        {
            // Changes the caller's table in place and returns the same instance; dt must not be
            // null. Each of the three columns is added, typed as string, only when it is missing.
            // Cells of a newly added column start as DBNull, whose ToString is "", so rows in a
            // table that had no BillTypeID column match no branch.
            if (!dt.Columns.Contains("BillTypeID"))
            {
                dt.Columns.Add("BillTypeID", typeof(string));
            }

            if (!dt.Columns.Contains("BillTypeName"))
            {
                // Needed before the row loop: both the copy and the translation index BillTypeName
                // by name, and indexing a column the table lacks throws ArgumentException.
                dt.Columns.Add("BillTypeName", typeof(string));
            }

            if (!dt.Columns.Contains("BillChineseTypeName"))
            {
                // This column is given the untranslated name inside the loop. When the table
                // already has it, the existing values are overwritten for every row.
                dt.Columns.Add("BillChineseTypeName", typeof(string));
            }

            // The loop only assigns cell values and never adds or removes rows, so enumerating
            // dt.Rows with foreach while writing to the cells is allowed.
            foreach (DataRow dr in dt.Rows)
            {

                // The copy has to come before the switch, because afterwards BillTypeName may hold
                // an English key and the original name would be lost. For a row whose ID matches
                // nothing, both columns end up holding the same original value.
                dr["BillChineseTypeName"] = dr["BillTypeName"];

                // The edition is the same for every row, so all rows go through one table. This
                // method lists more editions than the others; ERPA8Top82, HH2008V60, HH2005J45 and
                // the CMBV111 variants, for example, appear only here.
                switch (EditionName)
                {
                    // FZSIIV, FZPJ and FZBANV editions get their own table here, whereas
                    // GetBillType and GetBillTypeid treat them together with FZNetII. Compared
                    // with the FZNetII table below, the only difference in results is that 234 is
                    // not read as SaleBack here.
                    case "FZSIIV54":
                    case "FZPJ55":
                    case "FZSIIV30":
                    case "FZSIIV80":
                    case "FZBANV30":
                    case "FZSIIV87":
                    case "FZSIIV88":
                    case "FZPJ58":
                    case "FZBANV58":
                    case "FZBANV55":

                        // ToString lets string and numeric ID columns both match: an int 34 and a
                        // string "34" both give "34". Values with spaces or leading zeros match
                        // nothing and keep their original name.
                        if (dr["BillTypeID"].ToString() == "34")
                        {

                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {

                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {

                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {

                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "7")
                        {

                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "8")
                        {

                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")
                        {

                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")
                        {

                            dr["BillTypeName"] = "CollectionBill";
                        }

                        else if (dr["BillTypeID"].ToString() == "35")
                        {

                            // Both FZ tables read 35 as CashBill.
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "24")
                        {

                            // 24 is the code GetBillTypeid sends for SaleBackChange on FZ
                            // editions, so that key comes back unchanged here.
                            dr["BillTypeName"] = "SaleBackChange";
                        }
                        else if (dr["BillTypeID"].ToString() == "211")
                        {
                            dr["BillTypeName"] = "SendOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "12")
                        {
                            dr["BillTypeName"] = "Retail";
                        }
                        else if (dr["BillTypeID"].ToString() == "218")
                        {
                            // 218 and 226 both become SamePick, which covers both codes
                            // GetBillTypeid can emit depending on the FZ edition.
                            dr["BillTypeName"] = "SamePick";
                        }
                        else if (dr["BillTypeID"].ToString() == "226")
                        {
                            dr["BillTypeName"] = "SamePick";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "100")
                        {
                            dr["BillTypeName"] = "ShopRetail";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "226")
                        {
                            dr["BillTypeName"] = "SamePick";
                        }
                        else if (dr["BillTypeID"].ToString() == "221")
                        {
                            dr["BillTypeName"] = "DistinctPickOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "222")
                        {
                            dr["BillTypeName"] = "DistinctPick";
                        }
                        break;
                    case "FZNetII64":
                    case "FZNetII66":
                    case "FZNetII81":
                    case "FZNetII90":
                    case "FZNetII93":
                    case "FZNetII96":
                    case "FZNetII95":
                    case "FZNetII97":
                    case "FZNetII98":

                        // FZNetII editions use the same codes as the table above, plus 234.
                        if (dr["BillTypeID"].ToString() == "34")
                        {

                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {

                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")

                        {

                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45" || dr["BillTypeID"].ToString() == "234")
                        {

                            // Both 45 and 234 are stored as SaleBack. BillTypeID itself is not
                            // changed, so the original code is still in the row even though the
                            // key no longer tells the two apart.
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "222")
                        {
                            dr["BillTypeName"] = "DistinctPick";
                        }
                        else if (dr["BillTypeID"].ToString() == "7")
                        {

                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "8")
                        {

                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")
                        {

                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")
                        {

                            dr["BillTypeName"] = "CollectionBill";
                        }

                        else if (dr["BillTypeID"].ToString() == "35")
                        {

                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "24")
                        {

                            dr["BillTypeName"] = "SaleBackChange";
                        }
                        else if (dr["BillTypeID"].ToString() == "211")
                        {
                            dr["BillTypeName"] = "SendOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "12")
                        {
                            dr["BillTypeName"] = "Retail";
                        }
                        else if (dr["BillTypeID"].ToString() == "218")
                        {
                            dr["BillTypeName"] = "SamePick";
                        }
                        else if (dr["BillTypeID"].ToString() == "226")
                        {
                            dr["BillTypeName"] = "SamePick";
                        }
                        else if (dr["BillTypeID"].ToString() == "221")
                        {
                            dr["BillTypeName"] = "DistinctPickOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "100")
                        {
                            dr["BillTypeName"] = "ShopRetail";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        break;
                    // ERPA8 editions. The ERPV3II table further down gives the same key for every
                    // code; the two groups are simply kept as separate case lists.
                    case "ERPA8Top82":
                    case "ERPA8Top90":
                    case "ERPA8Top91":
                    case "ERPA8Top92":
                    case "ERPA8Top97":
                    case "ERPA8Top98":
                    case "ERPA8Top981":
                    case "ERPA8Top94":
                    case "ERPA8Top95":
                    case "ERPA8Top96":

                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            // For ERP editions, 93 becomes QtsrBill, matching GetBillType and
                            // GetBillTypeid for the same editions.
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "201")
                        {
                            dr["BillTypeName"] = "OtherInBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "202")
                        {
                            dr["BillTypeName"] = "OtherOutBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "21")
                        {
                            dr["BillTypeName"] = "DistinctMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "301")
                        {
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "300")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")//发货单
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")//收款回款
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "158")//费用支出
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "160")//销售退货(票货同行)
                        {
                            dr["BillTypeName"] = "SaleBackChange";
                        }
                        else if (dr["BillTypeID"].ToString() == "305")//零售单
                        {
                            // 305 becomes Retail, the code GetBillTypeid sends for ERP editions.
                            dr["BillTypeName"] = "Retail";
                        }
                        break;
                    case "HHIIOrTop101":
                    case "HHIIOrTop125":
                    case "HHIIOrTop126":
                    case "HHIIOrTop102":
                    case "HHIIOrTop103":
                    case "HHIIOrTop105":
                    case "HHIIOrTop106":
                    case "HHIIOrTopOnline103":
                    case "HHIIOrTop107":
                    case "HHIIOrTop110":
                    case "HHIIOrTop120":
                    case "HHPuJI120":
                    case "HHIIOrTopOnline100":
                    // Edition names containing Chinese characters have to match exactly, character
                    // for character, like every other label.
                    case "HH366系列92":
                    case "HHPuJI916":
                    case "HH366系列81":
                    case "HH2008V60":
                    case "HH2005J45":

                        // Any HH row whose ID is not listed in this chain, for example 12, 16 or
                        // 19, keeps its original BillTypeName.
                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "139")
                        {
                            dr["BillTypeName"] = "OtherOutBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "126")
                        {
                            dr["BillTypeName"] = "OtherInBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "21")
                        {
                            dr["BillTypeName"] = "DistinctMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "7")
                        {
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "8")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")//发货单
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")//收款回款
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "35")//费用支出
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "142")//销售退货(票货同行)
                        {
                            dr["BillTypeName"] = "SaleBackChange";
                        }
                        break;
                    case "ERPV3IITop90":
                    case "ERPV3IITop91":
                    case "ERPV3IITop92":
                    case "ERPV3IITop94":
                    case "ERPV3IITop95":
                    case "ERPV3IITop97":
                    case "ERPV3IITop98":
                    case "ERPV3IITop981":
                    case "ERPV3IITop96":
                    case "ERPV3IITop815":
                    case "ERPV3IITop82":
                    case "ERPV3II60":

                        // ERPV3II editions, including ERPV3IITop815, ERPV3IITop82 and ERPV3II60,
                        // which only this method lists.
                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "201")
                        {
                            dr["BillTypeName"] = "OtherInBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "202")
                        {
                            dr["BillTypeName"] = "OtherOutBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "21")
                        {
                            dr["BillTypeName"] = "DistinctMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "301")
                        {
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "300")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")//发货单
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")//收款回款
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "158")//费用支出
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "160")//销售退货(票货同行)
                        {
                            dr["BillTypeName"] = "SaleBackChange";
                        }
                        else if (dr["BillTypeID"].ToString() == "305")//零售单
                        {
                            dr["BillTypeName"] = "Retail";
                        }
                        break;
                    case "FoodTopV81":
                    case "FoodTopV82":
                    case "FoodTopV85":
                    case "FoodTopV94":
                    case "SYLSV90":
                    case "QFBJII74":
                    case "QFBJII80":
                        // The food group reads 35 as CashBill and 1511 as Retail, matching
                        // GetBillTypeid's food table. It has no branch for 36, 201, 202, 21, 66 or
                        // 160, so rows with those IDs keep their original names.
                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "301")
                        {
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "300")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")//发货单
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")//收款回款
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "35")//费用支出
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "1511")//零售单
                        {
                            dr["BillTypeName"] = "Retail";
                        }
                        break;
                    // CM-family table, including older CMBV, CMBNET and GMBV editions that appear
                    // only in this method.
                    case "CMBV111PLUSPLUS":
                    case "CMBV111PLUS":
                    case "CMBV111":
                    case "CMBV88":
                    case "CMBV12":
                    case "CMBV13":
                    case "CMBNETV135":
                    case "GMBV13":
                    case "GMBV148":
                    case "CMBV145":
                    case "CMBV148":
                    case "CMBV151":
                    case "CMBV155":
                    case "CMBV158":
                    case "CMBV160":
                    case "CMBV165":
                    case "CMBV170":
                    case "CMBV145J":
                    case "CMNET148":
                    case "CMNET151":
                        // CMNET151 is listed here as in the other CM lists.
                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "150")
                        {
                            // CM orders are read from 150 and 151, the codes GetBillTypeid sends
                            // for BuyOrder and SaleOrder on CM editions.
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "151")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "48")
                        {
                            // Both 48 and 21 become SameMove. 21 is the code GetBillTypeid sends
                            // for SameMove on CM editions.
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "21")
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "66")
                        {
                            dr["BillTypeName"] = "PayBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "35")
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "36")
                        {
                            dr["BillTypeName"] = "MoneyBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "140")
                        {
                            // 140 and 141 match the codes GetBillTypeid uses for OtherOutBill and
                            // OtherInBill on CM editions.
                            dr["BillTypeName"] = "OtherOutBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "141")
                        {
                            dr["BillTypeName"] = "OtherInBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "12")
                        {
                            // 12 becomes Retail, the code GetBillTypeid sends for Retail on CM
                            // editions.
                            dr["BillTypeName"] = "Retail";
                        }
                        break;
                    case "QPTopV40":
                        // QPTopV40 has a shorter table: the ERP codes without 36, 201, 202, 21, 66
                        // and 160, so rows with those IDs keep their original names for this
                        // edition.
                        if (dr["BillTypeID"].ToString() == "34")
                        {
                            dr["BillTypeName"] = "Buy";
                        }
                        else if (dr["BillTypeID"].ToString() == "93")
                        {
                            dr["BillTypeName"] = "QtsrBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "6")
                        {
                            dr["BillTypeName"] = "BuyBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "11")
                        {
                            dr["BillTypeName"] = "Sale";
                        }
                        else if (dr["BillTypeID"].ToString() == "45")
                        {
                            dr["BillTypeName"] = "SaleBack";
                        }
                        else if (dr["BillTypeID"].ToString() == "301")
                        {
                            dr["BillTypeName"] = "BuyOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "300")
                        {
                            dr["BillTypeName"] = "SaleOrder";
                        }
                        else if (dr["BillTypeID"].ToString() == "17")//发货单
                        {
                            dr["BillTypeName"] = "SameMove";
                        }
                        else if (dr["BillTypeID"].ToString() == "4")//收款回款
                        {
                            dr["BillTypeName"] = "CollectionBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "158")//费用支出
                        {
                            dr["BillTypeName"] = "CashBill";
                        }
                        else if (dr["BillTypeID"].ToString() == "305")//零售单
                        {
                            dr["BillTypeName"] = "Retail";
                        }
                        break;
                    // For an unknown edition, each row still has BillChineseTypeName filled with
                    // the original name, but BillTypeName is left as it was.
                    default:
                        break;
                }
            }

            // Returns the same table instance that was passed in, now holding the translated names
            // and the copied originals.
            return dt;
        }

    }
}
