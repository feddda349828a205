/*
 * Before any test in this assembly runs, the test framework calls IntializeAssembly once. It
 * deploys the database project and then fills it with generated data, so every test starts against
 * a populated database.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.VisualStudio.TeamSystem.Data.UnitTesting;
using System.Data.SqlClient;
using System.Transactions;
using System.Security.Principal;
using System.Web;

namespace MyDLL
{
    /// <summary>
    /// 单元测试时的准备工作
    /// </summary>
    [TestClass]
    public class DatabaseSetup
    {
        //Initialize the database project and generate test data
        //初始化数据库项目并且生成测试数据
        [AssemblyInitialize]
        public static void IntializeAssembly(TestContext ctx)
        {
            DatabaseTestClass.TestService.DeployDatabaseProject();
            DatabaseTestClass.TestService.GenerateData();
        } 
        
    } 
}
