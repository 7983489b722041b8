/*
 * Serves the mobile audit screens for several ERP edition families. Each public method picks the
 * edition's phone interface by edition name, converts the client's bill type through Billtype, and
 * falls back to the raw client value when that lookup comes back blank. It then hands the query or
 * action to the interface. Query methods map rows of the returned DataTable into the nested
 * string-only row classes, reading different column names per edition family through a switch on
 * the edition string. GetData, IsSplit and IsAndits keep only a fixed first page of rows,
 * IsNoApproved and IsApproved map every row, and IsReview and IsAudit return the interface's bool
 * unchanged.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using DBUtility.PhoneInterface;
using DBUtility;
using System.Data.SqlClient;
using System.Data.Common;

namespace BLL.Interface
{
    /// <summary>
    /// Keeps no fields. Every method builds its own interface object and result list per call, so
    /// calls share no state and need no particular order.
    /// </summary>
    public class GetApproved
    {
        /// <summary>
        /// Row shape for the pending-audit list built by IsNoApproved. Every property is a trimmed
        /// string copied from a DataTable cell, so values such as BillDate and Totalmoney keep
        /// whatever text format the interface produced.
        /// </summary>
        public class NoApproved
        {
            public string BillNumberID { get; set; }
            public string BillDate { get; set; }
            public string BillCode { get; set; }
            /// <summary>
            /// Holds the result of Billtype.GetBillType, or GetBillTypeCM for the CMB and CMNET
            /// editions, applied to the row's raw type, not the raw column value.
            /// </summary>
            public string BillType { get; set; }

            /// <summary>
            /// In IsNoApproved this receives the raw BillType or Vchtype column text, so it carries
            /// the type code rather than a display name.
            /// </summary>
            public string BillTypeName { get; set; }
            public string Totalmoney { get; set; }
            /// <summary>
            /// Filled from the explain column for most editions and from the Reason column for the
            /// HH editions.
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// Read from the CheckeName column, or from efullname1 for the CMB and CMNET editions.
            /// </summary>
            public string CheckeName { get; set; }

            /// <summary>
            /// Filled from the comment column, or from the summary column for the HH, CMB and CMNET
            /// editions.
            /// </summary>
            public string Zhaiyao { get; set; }
            public string BType { get; set; }

            /// <summary>
            /// For the CMB and CMNET editions this receives the BtypeName column, a name rather
            /// than an id.
            /// </summary>
            public string DealBTypeId { get; set; }

            /// <summary>
            /// Only the CMB and CMNET branch of IsNoApproved sets this, to the Vchtype value; other
            /// editions leave it null.
            /// </summary>
            public string BillIndexType { get; set; }

            /// <summary>
            /// HH editions get a translated status text here; the other editions get the raw
            /// AudType column value.
            /// </summary>
            public string AudType { get; set; }

            /// <summary>
            /// Read from the Efullname column, or from efullname2 for the CMB and CMNET editions.
            /// </summary>
            public string Efullname { get; set; }
        }

        /// <summary>
        /// Row shape for IsApproved results. Unlike NoApproved it also carries ETypeId, Btypeid and
        /// AuditingStep, and which properties stay null depends on the edition branch that built
        /// the item.
        /// </summary>
        public class Approved
        {
            public string BillNumberID { get; set; }

            public string BillDate { get; set; }

            public string BillCode { get; set; }

            public string BillType { get; set; }

            /// <summary>
            /// Set only for eight known bill type codes in the first edition group, and from
            /// VchTypename for CMB and CMNET; every other row leaves it null.
            /// </summary>
            public string BillTypeName { get; set; }


            public string Totalmoney { get; set; }

            /// <summary>
            /// Copied from the explain column for the first edition group; the HH and CMB branches
            /// never assign it.
            /// </summary>
            public string Comment { get; set; }

            public string Zhaiyao { get; set; }

            /// <summary>
            /// Filled from the ETypeId column by the first group and the HH group; the CMB and
            /// CMNET branch leaves it null.
            /// </summary>
            public string ETypeId { get; set; }

            public string DealBTypeId { get; set; }

            public string Btypeid { get; set; }

            public string AudType { get; set; }

            /// <summary>
            /// Only the CMB and CMNET branch sets this, from efullname1.
            /// </summary>
            public string CheckeName { get; set; }

            public string BType { get; set; }

            public string BillIndexType { get; set; }

            /// <summary>
            /// The CMB and CMNET branch copies the AudType column into this field, so the two hold
            /// the same value for those editions.
            /// </summary>
            public string AuditingStep { get; set; }

            public string Efullname { get; set; }
        }

        /// <summary>
        /// Fetches one bill's audit records through the edition's GetBillDateorPerson and returns
        /// at most the first 18 rows as GetDataList items. Each item carries a date, a translated
        /// pass/fail text, the person id and name, and the audit reason.
        /// </summary>
        public List<GetDataList> GetData(string DbName,string STypeID_, string editionname, string billtypeid, string Etypeid, string Billid)
        {

            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);

            List<GetDataList> list = new List<GetDataList>();

            //存储传来的回执
            DataTable dt = new DataTable();

            dt = null;

            //根据客户端传来的billtyoe查找对应bill
            string bill_billtypeid = Billtype.GetBillTypeid(billtypeid, editionname);
            //防止出现bill没有对应的billtypeid的情况
            if (bill_billtypeid.Trim() == "")
            {
                // For example, if GetBillTypeid returns only spaces for a client value "12", the
                // interface receives "12" itself.
                bill_billtypeid = billtypeid;
            }
          
            // Copy builds a new DataTable with the same columns and rows, and the loop below
            // indexes that table.
            dt = phoneinterfaceversion.GetBillDateorPerson(DbName, STypeID_, bill_billtypeid, Etypeid, Billid).Copy();

            //获取查询数量
            int BillCont = dt.Rows.Count;

            //获取用户选则的页数
            int conpage = 1;

            int begin;

            int end;



            //判断页数
            if (conpage == 1)
            {
                begin = 0;

                // 2 * 10 - 2 is 18, and the loop treats end as exclusive, so page 1 covers row
                // indexes 0 through 17.
                end = 2 * 10 - 2;
            }
            else
            {
                // For a later page, for example conpage 2, begin is 18 and end is 38. That gives
                // indexes 18 to 37, twenty rows starting right where page 1 stopped.
                begin = 20 * (conpage - 1) - 1 - 1;

                end = 20 * conpage - 1 - 1;
            }

            //判断开始索引
            if (begin > BillCont)
            {
                // Reached only when the start index lies past the row count. With begin 0 and a
                // non-negative count this never happens on page 1; begin equal to the count falls
                // through to an empty loop.
                return list;
            }
            else
            {
                if (end > BillCont)
                {

                    // Clamping end keeps the loop inside the table: 5 rows give end 5 and five
                    // items, while 30 rows keep end at 18 and return 18 items.
                    end = BillCont;

                }

                for (int i = begin; i < end; i++)
                {
                    string AudStat = "";

                    // Only an Audstate of exactly "1" after trimming counts as passed. "0", blank,
                    // DBNull or any other value gets the not-passed text.
                    if (dt.Rows[i]["Audstate"].ToString().Trim() == "1")
                    {
                        // 审核通过 means the audit passed; 审核不通过 below means it did not.
                        AudStat = "审核通过";
                    }
                    else
                    {
                        AudStat = "审核不通过";
                    }


                    // The person's id comes from the ETypeid column and the name from FullName,
                    // while the AudExp column becomes AuditReson.
                    list.Add(new GetDataList()
                    {
                        BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                        Audstate = AudStat,

                        ETypeid = dt.Rows[i]["ETypeid"].ToString().Trim(),

                        EFullName = dt.Rows[i]["FullName"].ToString().Trim(),

                        AuditReson = dt.Rows[i]["AudExp"].ToString().Trim()
                    });
                }
                return list;
            }
        }

        /// <summary>
        /// Minimal row for IsSplit: a date text and a person's full name.
        /// </summary>
        public class Split
        {
            public string BillDate { get; set; }

            public string FullName { get; set; }
        }

        /// <summary>
        /// Queries the edition's GetSplit with the resolved bill type and maps at most the first 18
        /// rows into Split items. The column that supplies the name, and the source of the date,
        /// depend on the edition family.
        /// </summary>
        public List<Split> IsSplit(string DbName,string STypeID_, string name, string OperatorId, string BillNumberId, string BillIndexType, string jj)
        {
             //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(name);

            List<Split> list = new List<Split>();

            //存储传来的回执
            DataTable dt = new DataTable();

            dt = null;
            //根据客户端传来的billtyoe查找对应bill

            string bill_billtypeid = Billtype.GetBillTypeid(BillIndexType, name);
            //防止出现bill没有对应的billtypeid的情况

            if (bill_billtypeid.Trim() == "")
            {

                bill_billtypeid = BillIndexType;
            }

            // jj is forwarded to GetSplit as given; this method never reads it itself.
            dt = phoneinterfaceversion.GetSplit(DbName, STypeID_, OperatorId, BillNumberId, bill_billtypeid, jj).Copy();

            //获取查询数量
            int BillCont = dt.Rows.Count;

            //获取用户选则的页数
            int conpage = 1;

            int begin;

            int end;


            //判断页数
            if (conpage == 1)
            {
                begin = 0;

                // Uses the same fixed paging as GetData: page 1 is indexes 0 to 17, and a later
                // page would start at 20 * (page - 1) - 2.
                end = 2 * 10 - 2;
            }
            else
            {
                begin = 20 * (conpage - 1) - 1 - 1;

                end = 20 * conpage - 1 - 1;
            }

            //判断开始索引
            if (begin > BillCont)
            {
                return list;
            }
            else
            {
                if (end > BillCont)
                {

                    // With 7 rows, end drops from 18 to 7 and seven items are built.
                    end = BillCont;

                }

                for (int i = begin; i < end; i++)
                {
                    // The edition switch sits inside the loop, so an edition name that matches no
                    // case adds nothing for any row. The method then returns an empty list even
                    // when the query returned rows.
                    switch (name)
                    {
                        case "ERPV3IITop90":
                        case "FoodTopV81":
                        case "FoodTopV82":
                        case "FoodTopV85":
                        case "FoodTopV94":
                        case "SYLSV90":
                        case "QFBJII74":
                        case "QFBJII80":
                        case "ERPV3IITop91":
                        case "ERPV3IITop92":
                        case "ERPV3IITop94":
                        case "ERPV3IITop95":
                        case "ERPV3IITop97":
                        case "ERPV3IITop98":
                        case "ERPV3IITop981":
                        case "ERPV3IITop96":


                            // The ERPV3, Food, SYLS and QFBJ editions take the name from the
                            // FullName column.
                            list.Add(new Split()
                            {
                                BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                                FullName = dt.Rows[i]["FullName"].ToString().Trim()
                            });

                            break;
                        case "HHIIOrTop101":
                        case "HHIIOrTop125":
                        case "HHIIOrTop126":
                        case "HHIIOrTop102":
                        case "HHIIOrTop103":
                        case "HHIIOrTop106":
                        case "HHIIOrTop105":
                        case "HHIIOrTop107":
                        case "HHIIOrTop110":
                        case "HHIIOrTop120":
                        case "HHPuJI120":
                        case "HHPuJI916":

                            // The HH editions name the person column EFullName instead.
                            list.Add(new Split()
                            {
                                BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                                FullName = dt.Rows[i]["EFullName"].ToString().Trim()
                            });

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

                            // For the CMB and CMNET editions the row's date column is not read.
                            // Each item gets the current local time, formatted with the current
                            // culture and taken anew on each loop pass.
                            string y = DateTime.Now.ToString();

                            list.Add(new Split()
                            {
                                BillDate = y,

                                FullName = dt.Rows[i]["FullName"].ToString().Trim()
                            });

                            break;
                    }
                    
                }
                return list;
            }
        }

        /// <summary>
        /// Row for IsAndits: a reason text and an auditing value, both copied as trimmed strings.
        /// </summary>
        public class Andits
        {
            public string Reason { get; set; }

            public string Auditing { get; set; }
        }

        /// <summary>
        /// Row returned by GetData. Audstate holds the translated pass/fail text, not the raw flag.
        /// </summary>
        public class GetDataList
        {
            public string BillDate { get; set; }

            public string Audstate { get; set; }

            public string ETypeid { get; set; }

            public string EFullName { get; set; }

            public string AuditReson { get; set; }
        }

        /// <summary>
        /// Returns at most the first 18 rows from the edition's IsAndits query, each reduced to its
        /// Reason and Auditing columns. No edition switch is applied, so every edition's result is
        /// read through those two column names.
        /// </summary>
        public List<Andits> IsAndits(string DbName,string STypeID_, string editionname, string OperatorId, string BillNumberId, string BillIndexType)
        {
            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);

            List<Andits> list = new List<Andits>();

            //存储传来的回执
            DataTable dt = new DataTable();

            dt = null;
            //根据客户端传来的billtyoe查找对应bill

            string bill_billtypeid = Billtype.GetBillTypeid(BillIndexType, editionname);
            //防止出现bill没有对应的billtypeid的情况

            if (bill_billtypeid.Trim() == "")
            {

                bill_billtypeid = BillIndexType;
            }

            // The resolved type replaces the client's BillIndexType in the call, and the returned
            // table is copied before its rows are read.
            dt = phoneinterfaceversion.IsAndits(DbName, STypeID_, OperatorId, BillNumberId, bill_billtypeid).Copy();

            //获取查询数量
            int BillCont = dt.Rows.Count;

            //获取用户选则的页数
            int conpage = 1;

            int begin;

            int end;
            //判断页数

            if (conpage == 1)
            {
                begin = 0;

                // Page 1 again spans indexes 0 to 17.
                end = 2 * 10 - 2;
            }
            else
            {
                begin = 20 * (conpage - 1) - 1 - 1;

                end = 20 * conpage - 1 - 1;
            }

            //判断开始索引
            if (begin > BillCont)
            {
                return list;
            }
            else
            {
                if (end > BillCont)
                {

                    // Fewer than 18 rows shrink end to the row count, so the loop stops at the
                    // last row.
                    end = BillCont;

                }

                for (int i = begin; i < end; i++)
                {
                    // A row set lacking either column makes the DataRow indexer throw, and nothing
                    // in this method catches it.
                    list.Add(new Andits()
                    {
                        Reason = dt.Rows[i]["Reason"].ToString().Trim(),

                        Auditing = dt.Rows[i]["Auditing"].ToString().Trim(),
                    });
                }
                return list;
            }
        }

        /// <summary>
        /// Submits an audit decision, AudStat with the explanation AudExplain, for bill nBillID
        /// through the edition's GetReview and returns its bool unchanged. strReturnBillCode is
        /// forwarded without being read here.
        /// </summary>
        public bool IsReview(string DbName,string STypeID_, string editionname, string OperatorId, string nBillID, string AudStat, string AudExplain, string BillIndexType, string strReturnBillCode)
        {
            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);

            //根据客户端传来的billtyoe查找对应bill

            string bill_billtypeid = Billtype.GetBillTypeid(BillIndexType, editionname);
            // A blank lookup result falls back to the client's BillIndexType, the same rule the
            // other methods use.
            if (bill_billtypeid.Trim() == "")
            {

                bill_billtypeid = BillIndexType;
            }

           return phoneinterfaceversion.GetReview(DbName, STypeID_, OperatorId,nBillID,AudStat,AudExplain, bill_billtypeid,strReturnBillCode);

        }


        /// <summary>
        /// Reverses the bill's audit (back to waiting) and passes back the interface's result unchanged.
        /// </summary>
        public bool IsAudit(string DbName,string STypeID_, string name, string OperatorId, string BillNumberId, string BillType)
        {
            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(name);

            //根据客户端传来的billtyoe查找对应bill
            string bill_billtypeid = Billtype.GetBillTypeid(BillType, name);

            // BillType is the client's type code here; it is used raw when the lookup comes back
            // blank.
            if (bill_billtypeid.Trim() == "")
            {

                bill_billtypeid = BillType;
            }

            return phoneinterfaceversion.IsAudit(DbName, STypeID_, OperatorId, BillNumberId, bill_billtypeid);

            
        }
        /// <summary>
        /// Builds the pending-audit list. The date range, code, type, comment and audit-state
        /// filters go to the edition's IsNoApproved query. Every returned row, with no paging, is
        /// mapped into a NoApproved item using the columns and type converter of the edition's
        /// family.
        /// </summary>
        public List<NoApproved> IsNoApproved(string DbName,string STypeID_, string editionname, string OperatorId, string StartDate, string EndDate,string BillCode, string BillTypeID, string Comment, string AudState)
        {
            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);

            List<NoApproved> list = new List<NoApproved>();

            //存储传来的回执
            DataTable dt = new DataTable();

            dt = null;
            //根据客户端传来的billtyoe查找对应bill

            string bill_billtypeid = Billtype.GetBillTypeid(BillTypeID, editionname);
            //防止出现bill没有对应的billtypeid的情况

            if (bill_billtypeid.Trim() == "")
            {
                // A null BillTypeID becomes an empty string before it is used as the fallback, so
                // the interface receives "" rather than null when no type filter is sent and the
                // lookup is blank.
                if (BillTypeID == null)
                {
                    BillTypeID = "";
                }

                bill_billtypeid = BillTypeID;
            }


            // Unlike IsApproved, this call also passes editionname to the interface.
            dt = phoneinterfaceversion.IsNoApproved(DbName,STypeID_,editionname,OperatorId, StartDate,  EndDate,BillCode,bill_billtypeid, Comment, AudState);

            //获取查询数量
            int BillCont = dt.Rows.Count;

            // If the query has no comment column, an empty one is added. dt.Rows[i]["comment"]
            // then yields an empty string from DBNull instead of throwing for a missing column.
            if (!dt.Columns.Contains("comment"))
            {
                dt.Columns.Add("comment", typeof(string));
            }

            for (int i = 0; i < BillCont; i++)
            {

                // Reset on each row; the matching edition branch fills it from Billtype.
                string BillType = "";

                // Editions outside every case add nothing, so the returned list can be shorter
                // than BillCont, or empty.
                switch (editionname)
                {
                    case "ERPA8Top90":
                    case "ERPA8Top91":
                    case "ERPA8Top92":
                    case "ERPA8Top97":
                    case "ERPA8Top98":
                    case "ERPA8Top981":
                    case "ERPA8Top94":
                    case "ERPA8Top95":
                    case "ERPA8Top96":


                        // The raw BillType column is converted for the BillType property, while
                        // BillTypeName below keeps the raw text.
                        BillType = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        list.Add(new NoApproved()
                        {
                            BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                            BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                            BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                            BillTypeName = dt.Rows[i]["BillType"].ToString().Trim(),

                            BillType = BillType,

                            Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                            Efullname = dt.Rows[i]["Efullname"].ToString().Trim(),


                            CheckeName = dt.Rows[i]["CheckeName"].ToString().Trim(),

                            BType = dt.Rows[i]["BType"].ToString().Trim(),

                            Zhaiyao = dt.Rows[i]["comment"].ToString().Trim(),

                            Comment = dt.Rows[i]["explain"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                            AudType = dt.Rows[i]["AudType"].ToString().Trim()

                        });

                        break;
                    case "ERPV3IITop90":
                    case "FoodTopV81":
                    case "FoodTopV82":
                    case "FoodTopV85":
                    case "FoodTopV94":
                    case "SYLSV90":
                    case "QFBJII74":
                    case "QFBJII80":
                    case "ERPV3IITop91":
                    case "ERPV3IITop92":
                    case "ERPV3IITop94":
                    case "ERPV3IITop95":
                    case "ERPV3IITop97":
                    case "ERPV3IITop98":
                    case "ERPV3IITop981":
                    case "ERPV3IITop96":

                        // This branch builds the same mapping as the ERPA8 group; only the order
                        // of the assignments differs.
                        BillType = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        list.Add(new NoApproved()
                        {
                            BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                            BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                            BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                            Zhaiyao = dt.Rows[i]["comment"].ToString().Trim(),

                            BillTypeName = dt.Rows[i]["BillType"].ToString().Trim(),

                            Comment = dt.Rows[i]["explain"].ToString().Trim(),

                            BillType = BillType,

                            Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                            Efullname = dt.Rows[i]["Efullname"].ToString().Trim(),


                            CheckeName = dt.Rows[i]["CheckeName"].ToString().Trim(),

                            BType = dt.Rows[i]["BType"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                            AudType = dt.Rows[i]["AudType"].ToString().Trim()

                        });

                        break;
                    case "HHIIOrTop101":
                    case "HHIIOrTop125":
                    case "HHIIOrTop126":
                    case "HHIIOrTop102":
                    case "HHIIOrTop103":
                    case "HHIIOrTop106":
                    case "HHIIOrTop105":
                    case "HHIIOrTop110":
                    case "HHIIOrTop120":
                    case "HHPuJI120":
                    case "HHPuJI916":
                    case "HHIIOrTop107":

                        BillType = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        // Starts empty, so an AudType value other than 1, 2 or 3 leaves the item's
                        // AudType as an empty string.
                        string AudType1 = "";

                        // 3 maps to 审核完成 (audit complete), 2 to 审核中 (under audit) and 1 to 待审核
                        // (awaiting audit).
                        if (dt.Rows[i]["AudType"].ToString().Trim() == "3")
                        {
                            AudType1 = "审核完成";
                        }
                        else if(dt.Rows[i]["AudType"].ToString().Trim() == "2")
                        {
                            AudType1 = "审核中";
                        }
                        else if (dt.Rows[i]["AudType"].ToString().Trim() == "1")
                        {
                            AudType1 = "待审核";
                        }

                        // HH rows read Reason for Comment and summary for Zhaiyao; the comment
                        // column added above is not used in this branch.
                        list.Add(new NoApproved()
                        {
                            BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                            BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                            BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),


                            BillTypeName = dt.Rows[i]["BillType"].ToString().Trim(),

                            Comment = dt.Rows[i]["Reason"].ToString().Trim(),

                            Zhaiyao = dt.Rows[i]["summary"].ToString().Trim(),

                            BillType = BillType,

                            Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                            Efullname = dt.Rows[i]["Efullname"].ToString().Trim(),


                            CheckeName = dt.Rows[i]["CheckeName"].ToString().Trim(),

                            BType = dt.Rows[i]["BType"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                            AudType = AudType1

                        });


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

                        // The CMB and CMNET editions use a converter that takes both the Vchtype
                        // code and its VchtypeName. This call sits outside the try, so a missing
                        // column here still ends the method with an exception.
                        BillType = Billtype.GetBillTypeCM(editionname, dt.Rows[i]["Vchtype"].ToString().Trim(), dt.Rows[i]["VchtypeName"].ToString().Trim());
                        // Any exception while reading this row's columns is caught and dropped,
                        // and that row is left out of the list.
                        try
                        {


                            // This family has its own column layout: Vchcode is the bill id, DATE
                            // and NUMBER give the date and code, Total the amount, and Vchtype
                            // fills both BillTypeName and BillIndexType.
                            list.Add(new NoApproved()
                            {
                                BillNumberID = dt.Rows[i]["Vchcode"].ToString().Trim(),

                                BillDate = dt.Rows[i]["DATE"].ToString().Trim(),

                                BillCode = dt.Rows[i]["NUMBER"].ToString().Trim(),

                                BillTypeName = dt.Rows[i]["Vchtype"].ToString().Trim(),

                                BillType = BillType,

                                Totalmoney = dt.Rows[i]["Total"].ToString().Trim(),

                                DealBTypeId = dt.Rows[i]["BtypeName"].ToString().Trim(),


                                BillIndexType = dt.Rows[i]["Vchtype"].ToString().Trim(),


                                AudType = dt.Rows[i]["AudType"].ToString().Trim(),

                                CheckeName = dt.Rows[i]["efullname1"].ToString().Trim(),

                                Zhaiyao = dt.Rows[i]["summary"].ToString().Trim(),

                                Efullname = dt.Rows[i]["efullname2"].ToString().Trim()

                            });
                        }
                        catch (Exception)
                        { 
                        }
                        break;
                    case "QPTopV40":


                        // QPTopV40 reads the same columns as the ERPV3 group.
                        BillType = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        list.Add(new NoApproved()
                        {
                            BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                            BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                            BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                            Zhaiyao = dt.Rows[i]["comment"].ToString().Trim(),

                            BillTypeName = dt.Rows[i]["BillType"].ToString().Trim(),

                            Comment = dt.Rows[i]["explain"].ToString().Trim(),

                            BillType = BillType,

                            Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                            Efullname = dt.Rows[i]["Efullname"].ToString().Trim(),


                            CheckeName = dt.Rows[i]["CheckeName"].ToString().Trim(),

                            BType = dt.Rows[i]["BType"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                            AudType = dt.Rows[i]["AudType"].ToString().Trim()

                        });

                        break;
                }

            }

            return list;
        }

        /// <summary>
        /// Builds the approved list. The filters, including IfAudit, go to the edition's IsApproved
        /// query, and every row is mapped into an Approved item. In the first edition group, eight
        /// bill type codes also get a Chinese display name.
        /// </summary>
        public List<Approved> IsApproved(string DbName,string STypeID_, string editionname, string OperatorId, string StartDate, string EndDate, string BillCode, string BillTypeID, string Comment, string IfAudit)
        {

            //获取接口
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);

            List<Approved> list = new List<Approved>();

            //存储传来的回执
            DataTable dt = new DataTable();

            dt = null;
            //根据客户端传来的billtyoe查找对应bill

            string bill_billtypeid = Billtype.GetBillTypeid(BillTypeID, editionname);
            //防止出现bill没有对应的billtypeid的情况

            if (bill_billtypeid.Trim() == "")
            {
                // As in IsNoApproved, a null type becomes "" before it serves as the fallback.
                if (BillTypeID == null)
                {
                    BillTypeID = "";
                }

                bill_billtypeid = BillTypeID;
            }


            dt = phoneinterfaceversion.IsApproved(DbName,STypeID_,OperatorId, StartDate, EndDate, BillCode, bill_billtypeid, Comment, IfAudit);

            //获取查询数量
            int BillCont = dt.Rows.Count;

            // An explain column is added when the query lacks one, so Comment in the first group
            // reads an empty string rather than throwing.
            if (!dt.Columns.Contains("explain"))
            {
                dt.Columns.Add("explain", typeof(string));
            }

            for (int i = 0; i < BillCont; i++)
            {

                // Rows of an edition that matches none of the cases are skipped.
                switch (editionname)
                {
                    // This group covers the ERPV3, ERPA8, Food, SYLS, QFBJ and QPTopV40 editions,
                    // which share one column layout.
                    case "ERPV3IITop90":
                    case "ERPA8Top90":
                    case "ERPA8Top91":
                    case "ERPA8Top92":
                    case "ERPA8Top97":
                    case "ERPA8Top98":
                    case "ERPA8Top981":
                    case "ERPA8Top94":
                    case "ERPA8Top95":
                    case "ERPA8Top96":
                    case "FoodTopV81":
                    case "FoodTopV82":
                    case "FoodTopV85":
                    case "FoodTopV94":
                    case "SYLSV90":
                    case "QFBJII74":
                    case "QFBJII80":
                    case "ERPV3IITop91":
                    case "ERPV3IITop92":
                    case "ERPV3IITop94":
                    case "ERPV3IITop95":
                    case "ERPV3IITop97":
                    case "ERPV3IITop98":
                    case "ERPV3IITop981":
                    case "ERPV3IITop96":
                    case "QPTopV40":

                        string BillType = "";
                        BillType = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        // Only the if branch below assigns this; the else branch leaves the item's
                        // BillTypeName null.
                        string BillTypeName = "";

                        // The guard only decides whether BillTypeName is filled; both branches
                        // otherwise copy the same columns. For example, a row with BillType "34"
                        // gets a name, while "35" goes to the else branch.
                        if (dt.Rows[i]["BillType"].ToString().Trim() == "66" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "34" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "301" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "4" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "139" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "201" ||
                            dt.Rows[i]["BillType"].ToString().Trim() == "202" || dt.Rows[i]["BillType"].ToString().Trim() == "17")
                        {

                            // The codes map as follows: 66 is a payment bill, 34 a purchase bill,
                            // 301 a purchase order, 4 a receipt bill, 139 a gift bill, 201 an
                            // other-inbound bill, 202 an other-outbound bill and 17 a same-price
                            // transfer. The codes are distinct, so exactly one assignment takes
                            // effect.
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "66")
                            {
                                BillTypeName = "付款单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "34")
                            {
                                BillTypeName = "进货单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "301")
                            {
                                BillTypeName = "进货订单";
                            }

                            if (dt.Rows[i]["BillType"].ToString().Trim() == "4")
                            {
                                BillTypeName = "收款单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "139")
                            {
                                BillTypeName = "赠送单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "201")
                            {
                                BillTypeName = "其他入库单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "202")
                            {
                                BillTypeName = "其他出库单";
                            }
                            if (dt.Rows[i]["BillType"].ToString().Trim() == "17")
                            {
                                BillTypeName = "同价调拨单";
                            }




                            list.Add(new Approved()
                            {
                                BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                                BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                                BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                                Comment = dt.Rows[i]["explain"].ToString().Trim(),

                                Zhaiyao = dt.Rows[i]["comment"].ToString().Trim(),

                                BillType = BillType,

                                BillTypeName = BillTypeName,

                                Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                                ETypeId = dt.Rows[i]["ETypeId"].ToString().Trim(),

                                DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                                Btypeid = dt.Rows[i]["Btypeid"].ToString().Trim(),

                                AudType = dt.Rows[i]["AudType"].ToString().Trim(),

                                BillIndexType = dt.Rows[i]["BillIndexType"].ToString().Trim(),

                                AuditingStep = dt.Rows[i]["AuditingStep"].ToString().Trim(),

                                Efullname = dt.Rows[i]["Efullname"].ToString().Trim()

                            });
                        }
                        else
                        {
                            list.Add(new Approved()
                            {
                                BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                                BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                                BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                                Comment = dt.Rows[i]["explain"].ToString().Trim(),

                                Zhaiyao = dt.Rows[i]["comment"].ToString().Trim(),

                                BillType = BillType,

                                Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                                ETypeId = dt.Rows[i]["ETypeId"].ToString().Trim(),

                                DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                                Btypeid = dt.Rows[i]["Btypeid"].ToString().Trim(),

                                AudType = dt.Rows[i]["AudType"].ToString().Trim(),

                                BillIndexType = dt.Rows[i]["BillIndexType"].ToString().Trim(),

                                AuditingStep = dt.Rows[i]["AuditingStep"].ToString().Trim(),

                                Efullname = dt.Rows[i]["Efullname"].ToString().Trim()

                            });

                        }

                        break;
                    case "HHIIOrTop101":
                    case "HHIIOrTop125":
                    case "HHIIOrTop126":
                    case "HHIIOrTop102":
                    case "HHIIOrTop103":
                    case "HHIIOrTop106":
                    case "HHIIOrTop105":
                    case "HHIIOrTop110":
                    case "HHIIOrTop120":
                    case "HHPuJI120":
                    case "HHPuJI916":
                    case "HHIIOrTop107":
                        // HH editions convert BillType with GetBillType and use the same 3/2/1
                        // status translation as IsNoApproved. Comment, Zhaiyao, BillTypeName and
                        // CheckeName are not set.
                        string BillType1 = "";
                        BillType1 = Billtype.GetBillType(editionname, dt.Rows[i]["BillType"].ToString().Trim());

                        // Any status other than 1, 2 or 3 leaves this empty.
                        string AudType1 = "";

                        if (dt.Rows[i]["AudType"].ToString().Trim() == "3")
                        {
                            AudType1 = "审核完成";
                        }
                        else if (dt.Rows[i]["AudType"].ToString().Trim() == "2")
                        {
                            AudType1 = "审核中";
                        }
                        else if (dt.Rows[i]["AudType"].ToString().Trim() == "1")
                        {
                            AudType1 = "待审核";
                        }

                        list.Add(new Approved()
                        {
                            BillNumberID = dt.Rows[i]["BillNumberID"].ToString().Trim(),

                            BillDate = dt.Rows[i]["BillDate"].ToString().Trim(),

                            BillCode = dt.Rows[i]["BillCode"].ToString().Trim(),

                            BillType = BillType1,

                            Totalmoney = dt.Rows[i]["Totalmoney"].ToString().Trim(),

                            ETypeId = dt.Rows[i]["ETypeId"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["DealBTypeId"].ToString().Trim(),

                            Btypeid = dt.Rows[i]["Btypeid"].ToString().Trim(),

                            AudType = AudType1,

                            BillIndexType = dt.Rows[i]["BillIndexType"].ToString().Trim(),

                            AuditingStep = dt.Rows[i]["AuditingStep"].ToString().Trim(),

                            Efullname = dt.Rows[i]["Efullname"].ToString().Trim()

                        });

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
                        string BillType2 = "";
                        // Vchtype is converted with GetBillType here, the same converter the other
                        // groups use, taking only the code.
                        BillType2 = Billtype.GetBillType(editionname, dt.Rows[i]["Vchtype"].ToString().Trim());

                        // AudType fills both AudType and AuditingStep, efullname1 goes to
                        // CheckeName and efullname2 to Efullname.
                        list.Add(new Approved()
                        {
                            BillNumberID = dt.Rows[i]["Vchcode"].ToString().Trim(),

                            BillDate = dt.Rows[i]["DATE"].ToString().Trim(),

                            BillCode = dt.Rows[i]["NUMBER"].ToString().Trim(),

                            BillType = BillType2,

                            BillTypeName = dt.Rows[i]["VchTypename"].ToString().Trim(),

                            Totalmoney = dt.Rows[i]["Total"].ToString().Trim(),

                            DealBTypeId = dt.Rows[i]["BtypeName"].ToString().Trim(),

                            Btypeid = dt.Rows[i]["btypeid"].ToString().Trim(),

                            AudType = dt.Rows[i]["AudType"].ToString().Trim(),

                            CheckeName = dt.Rows[i]["efullname1"].ToString().Trim(),

                            AuditingStep = dt.Rows[i]["AudType"].ToString().Trim(),

                            BillIndexType = dt.Rows[i]["Vchtype"].ToString().Trim(),

                            Efullname = dt.Rows[i]["efullname2"].ToString().Trim()

                        });
                        break;

                }




            }
            // Only rows from matched editions were added, so the count can range from zero up to
            // BillCont.
            return list;
        }
    }
}
