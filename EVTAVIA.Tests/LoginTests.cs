using System;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using EVTAVIA.Controllers;
using Xunit;

namespace EVTAVIA.Tests
{
    public class LoginTests
    {
        /// <summary>A request whose user is the given principal (HttpContext itself needs a hosted site).</summary>
        private class UserContext : HttpContextBase
        {
            private IPrincipal user;
            public override IPrincipal User { get { return user; } set { user = value; } }
        }

        private static T Controller<T>(IPrincipal user) where T : Controller, new()
        {
            T controller = new T();
            controller.ControllerContext = new ControllerContext(new UserContext { User = user }, new RouteData(), controller);
            return controller;
        }

        [Fact]
        public void TicketOfTheLoginLayoutIsReadPartByPart()
        {
            // the layout LoginController.FormsAuthen writes: Name = the joined fields, UserData = LoginID
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(2, "wang,FZBANV55,FZBANV55_001,001,pw,2", DateTime.Now, DateTime.Now.AddHours(1), false, "00007");
            HomeController home = Controller<HomeController>(new GenericPrincipal(new FormsIdentity(ticket), new string[0]));
            Assert.Equal("wang", home.LoginName);
            Assert.Equal("FZBANV55", home.EditionName);
            Assert.Equal("FZBANV55_001", home.DBName);
            Assert.Equal("2", home.SysType);
            Assert.Equal("00007", home.LoginId);
        }

        [Fact]
        public void NobodyLoggedInReadsAsNull()
        {
            HomeController home = Controller<HomeController>(new GenericPrincipal(new GenericIdentity(""), new string[0]));
            Assert.Null(home.LoginName);
            Assert.Null(home.EditionName);
            Assert.Null(home.LoginId);
        }

        [Fact]
        public void LoginToAKnownAccountSetAsksItsDatabase()
        {
            // the catalogue's example account set; with no SQL Server the user lookup fails
            Assert.ThrowsAny<SqlException>(() => Controller<LoginController>(null).getLogin("", "001", "wang", "pw"));
        }

        [Fact]
        public void LoginToAnUnknownAccountSetFindsNoEdition()
        {
            // no account set, so no edition name: the edition manager gives null
            Assert.Throws<NullReferenceException>(() => Controller<LoginController>(null).getLogin("", "nosuch", "wang", "pw"));
        }
    }
}
