using System;
using System.Threading.Tasks;
using mFAP.Models;
using mFAP.Services;
using Xunit;

namespace mFAP.Tests
{
    // mFAP's schema and demo data, read back through the app's own service.
    public class DemoDataTests
    {
        [Fact]
        public async Task DemoDataOnTheNewSchemaGivesItsArticlesToArticleService()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Article article = await app.OnMain(async () =>
                {
                    App.FillMyDemoModeData();
                    // Filled and read on the app's main thread. D5…04 is a demo article of mandant
                    // D1…01.
                    return await ArticleService.GetArticle(new Guid("D5000000-0000-4000-8000-000000000004"));
                });
                Assert.Equal("Breathing apparatus PA-01", article.Name);
                Assert.Equal(new Guid("D1000000-0000-4000-8000-000000000001"), article.Mandant.Guid);
            }
        }
    }
}
