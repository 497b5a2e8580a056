using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(CategoryStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Adds no queries of its own; all access comes from BaseStore.
    /// </summary>
    public class CategoryStore : BaseStore<Category>, ICategoryStore
    {
        protected override string Identifier => "Category";
    }
}
