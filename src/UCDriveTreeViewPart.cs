/*
 * Expands or collapses every level of a TreeView, including levels whose item containers WPF has
 * not created yet.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DateNaChan
{
    internal class UCDriveTreeViewPart
    {
        public UCDriveTreeViewPart()
        {
        }

        //  TreeViewItemを再帰的に辿り展開する
        public void ExpandTreeAll(ItemsControl parent, bool isExpanded)
        {
            foreach (var item in parent.Items)
            {
                // ContainerFromItem returns null for items that have no container yet; those items
                // are skipped.
                var child = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (child != null && child.Items.Count > 0)
                {
                    // Setting IsExpanded first lets WPF create the child containers that the wait
                    // below depends on. Items without children are left alone.
                    child.IsExpanded = isExpanded;
                    if (child.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                    {
                        // 子要素が生成されていたら、再帰
                        this.ExpandTreeAll(child, isExpanded);
                    }
                    else
                    {
                        // 子要素が生成されていない場合、イベントで拾い再帰（一度拾ったらハンドラーを外す）
                        EventHandler handler = null;
                        // The handler is declared before it is assigned, so the lambda can refer
                        // to itself when it unsubscribes.
                        handler = (d, e) =>
                        {
                            if (child.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                            {
                                child.ItemContainerGenerator.StatusChanged -= handler;
                                this.ExpandTreeAll(child, isExpanded);
                            }
                        };
                        child.ItemContainerGenerator.StatusChanged += handler;
                    }
                }
            }
        }
    }
}
