/*
 * View models for a mind-map document of equipment types: an abstract document that only forwards
 * its services to the mind-map base, a root node view model over a LocalizedNode, and a node view
 * model for EquipmentType nodes. Both node view models offer EquipmentType as their only valid
 * child type, so equipment types hang under the root and can nest under each other.
 */
using System;
using App2;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;

namespace garmeTro.Designer.Core.ViewModels.Designer.Assets
{
  public abstract class EquipmentTypesDocumentViewModel : MindMapViewModelBase
  {
    public EquipmentTypesDocumentViewModel(
      IMindMapSourceFactory mindmapSourceFactory,
      IStateService stateService,
      IUndoRedoService undoRedoService,
      IMvxMessenger messenger,
      ICommandService commandService) : base(mindmapSourceFactory, stateService, undoRedoService, messenger, commandService)
    {
    }
  }

  public class EquipmentTypesNodeViewModel : LocalizedNodeViewModel
  {
    public EquipmentTypesNodeViewModel(LocalizedNode node) : base(node, true)
    {
    }

    public override Type[] GetValidChildTypes()
    {
      return new[] {typeof (EquipmentType)};
    }
  }

  public class EquipmentTypeNodeViewModel : MindMapNodeViewModelBase
  {
    public EquipmentTypeNodeViewModel(Node node)
      : base(node)
    {
      // base(node) has already run when this check fails; any node that is not an EquipmentType
      // raises InvalidOperationException, and the message is formatted with the node's type name
      // and this view model's type name.
      if (!(node is EquipmentType))
        throw new InvalidOperationException(
          string.Format(EmbeddedStrings.GetString(3123), node.GetType().FullName,
                        GetType().FullName));
    }

    public override Type[] GetValidChildTypes()
    {
      return new[] { typeof(EquipmentType) };
    }
  }
}
