/*
 * Builds a tabbed page with debit and credit card tabs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    public partial class Cards : TabbedPage
    {
        public Cards()
        {
            // Insertion order sets tab order: debit first.
            this.Children.Add(new DebitCard());
            this.Children.Add(new CreditCard());
        }
    }
}
