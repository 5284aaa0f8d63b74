/*
 * Gives a spirit object a weapon attachment and colours it to match. Awake picks an attachment
 * type, either at random or a fixed one. It creates the matching class by reflection, records the
 * type as used, and then tints the child renderers. If no attachment can be made, the object
 * destroys itself. SetToType can later replace the attachment with a given instance.
 */
using UnityEngine;

public class Spirit : MonoBehaviour
{
	private bool RANDOM_ATTACHMENT = true;
	
	private WeaponAttachment m_attachment;
	
	void Awake()
	{
		GiveAttachment();
		
		// Destroy is deferred, so this null check is what stops ColorSpirit from running on a
		// failed attachment.
		if(m_attachment != null)
		{
			ColorSpirit();
		}
	}
	
	void GiveAttachment()
	{
		WeaponAttachment.AttachmentType type = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		
		if (RANDOM_ATTACHMENT)
		{
		
			// Get a random attachment
			System.Array attachTypes = System.Enum.GetValues( typeof( WeaponAttachment.AttachmentType ) );
			
				do
				{
					// Draws a random enum value and retries while it is a sentinel (None, Max,
					// UnlockableStart or UnlockableEnd), is not unlocked, or has already been used
					// by a spirit.
					type = (WeaponAttachment.AttachmentType)attachTypes.GetValue( Random.Range (0, attachTypes.Length) );
				}
				while (type == WeaponAttachment.AttachmentType.ATTACHMENT_None || 
						type == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
							type == WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart ||
								type == WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd ||
									!PersistentManager.GetSpiritUnlocked(type) ||
										PersistentManager.SpiritUsedAttachments.Contains(type));
		
		}
		
		else
			type = WeaponAttachment.AttachmentType.ATTACHMENT_TheAssassin;
	
		// Get the current attachment type
		try 
		{
			// Builds the class name from the enum suffix, so ATTACHMENT_TheAssassin becomes
			// "OfTheAssassin". If no such type exists, GetType returns null, CreateInstance
			// throws, and the catch logs the error.
			System.Type attachmentType = System.Type.GetType("Of" + type.ToString().Substring("ATTACHMENT_".Length));
			
			m_attachment = (WeaponAttachment)System.Activator.CreateInstance(attachmentType);
			
			// Marks the type as used only after creation succeeds.
			PersistentManager.AddTypeToSpiritUsedAttachments(type);
		}
		catch
		{
			Debug.LogError("Attempting To Create A Spirit Attachment That Does Not Exist: " + type);
		}
		
		if (m_attachment != null)
		{
			m_attachment.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void ColorSpirit()
	{
		// Color it
		transform.FindChild("Outer").renderer.material.SetColor("_TintColor", m_attachment.OuterColor);
		// Expects the child paths "Outer" and "Outer/Inner", each with a renderer.
		transform.FindChild("Outer/Inner").renderer.material.SetColor("_TintColor", m_attachment.InnerColor);		
	}
	
	public string GetSpiritName()
	{
		// Combines a localized prefix with the attachment's suffix.
		return Localize.String("灵魂") + m_attachment.GetSuffix();
	}
	
	public void SetToType(WeaponAttachment a_type)
	{
		// Replaces the attachment chosen in Awake. The type that Awake picked stays recorded as
		// used.
		m_attachment = a_type;
		
		// Color it
		if(m_attachment != null)
		{
			ColorSpirit();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public WeaponAttachment Attachment
	{
		get { return m_attachment; }	
	}
}
