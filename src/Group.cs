/*
 * Groups vault entries into 27 jump-list sections for the list page: '#' followed by a to z.
 * Group<T> is a titled, enumerable list whose equality and hash use only Title, and
 * AGroupedVaultEntry fills one group per letter from the shared DAL, keeping dictionary order
 * within each group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace PhoneAppLLS
{
    public class Group<T> : IEnumerable<T>
    {
        public string Title { get; set; }
        public IList<T> Items { get; set; }
        /// <summary>
        /// Lets templates tell empty sections, which are still created for every letter, apart from
        /// filled ones.
        /// </summary>
        public bool HasItems { get { return Items.Count > 0; } }

        public Group(string name, IEnumerable<T> items)
        {
            Title = name;
            Items = new List<T>(items);
        }

        public override bool Equals(object obj)
        {
            Group<T> that = obj as Group<T>;
            return (that != null) && (this.Title.Equals(that.Title));
        }

        public override int GetHashCode()
        {
            return this.Title.GetHashCode();
        }

        #region Enumerator

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        #endregion
    }

    public class AGroupedVaultEntry : List<Group<VaultEntry>>
    {
        static readonly string Groups = "#abcdefghijklmnopqrstuvwxyz";

        public AGroupedVaultEntry()
        {
            var DAL = (Application.Current as App).DAL;
            foreach (char c in Groups)
                this.Add(new Group<VaultEntry>(c.ToString(), new List<VaultEntry>()));

            foreach(VaultEntry item in DAL.VaultEntries.Values)
            {
                string CaptionGroup = VaultEntry.GetCaptionGroup(item);
                // '#' maps to 0 and a lowercase letter to its alphabet position plus one, e.g. 'm'
                // gives 109 - 97 + 1 = 13; any other result would fall outside the 27 groups.
                int index = (CaptionGroup == "#" ? 0 : CaptionGroup[0] - 'a' + 1);
                this[index].Items.Add(item);
            }
        }
    }
}
