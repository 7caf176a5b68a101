// Stand-in for the lcs3view object viewer, which no package registry serves. A plain replacement:
// it looks the object up by its type and id in the agenda table "lcs3view_objects" and shows the
// object's fields in a modal window owned by the caller. See README.md, "Stand-ins".
using System.Drawing;
using System.Windows.Forms;
using MonS3API;

namespace lcs3view
{
	/// <summary>
	/// The object types, by number.
	/// </summary>
	public enum S3ObjectType
	{
	}

	internal sealed class startup
	{
		private readonly MonS3APIDataAgenda mAgenda;
		private readonly int mObjectId;
		private readonly IWin32Window mOwner;

		public startup(MonS3APIDataAgenda agenda, int objectId, UserSession session, int year, IWin32Window owner)
		{
			mAgenda = agenda;
			mObjectId = objectId;
			mOwner = owner;
		}

		public string InterlockingSignal { get; set; }

		public string ErrorMessage { get; private set; }

		/// <summary>
		/// True once the viewer is closed; false with ErrorMessage when there is no such object.
		/// </summary>
		public bool ShowObject(S3ObjectType objectType)
		{
			MonS3APIDataWhereList where = new MonS3APIDataWhereList();
			where.AddWhere("object_type", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateInt((int)objectType));
			where.AddWhere("object_id", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateInt(mObjectId));
			MonS3APIDataSelectResult found = mAgenda.GetRows("lcs3view_objects", null, where, null, 0, 1);
			if (!found.Next())
			{
				ErrorMessage = string.Format("No object of type {0} with id {1}", (int)objectType, mObjectId);
				return false;
			}

			using (Form viewer = new Form())
			{
				viewer.Text = found.GetColByName("name").AsString;
				viewer.ClientSize = new Size(360, 120);
				viewer.StartPosition = FormStartPosition.CenterParent;
				Label fields = new Label();
				fields.Dock = DockStyle.Fill;
				fields.Text = found.GetColByName("name").AsString + "\n" + found.GetColByName("description").AsString;
				viewer.Controls.Add(fields);
				viewer.ShowDialog(mOwner);
			}
			return true;
		}
	}
}
