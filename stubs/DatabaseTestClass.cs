// Stand-in for Visual Studio's database unit-testing tooling
// (Microsoft.VisualStudio.TeamSystem.Data.UnitTesting), a host that no registry serves.
// It holds only the members DatabaseSetup calls; there is no database project to deploy here.
namespace Microsoft.VisualStudio.TeamSystem.Data.UnitTesting
{
    public class DatabaseTestClass
    {
        public static DatabaseTestService TestService = new DatabaseTestService();
    }

    public class DatabaseTestService
    {
        public void DeployDatabaseProject()
        {
        }

        public void GenerateData()
        {
        }
    }
}
