/*
 * Adds no behaviour of its own; it only forwards the rails service to DefaultModel.
 */
using Nii;
using Nii.JSON;

namespace Framework.Service
{
    class ControlModel : DefaultModel
    {
        public ControlModel(IRailsService railsService)
            : base(railsService)
        {
        }
    }
}
