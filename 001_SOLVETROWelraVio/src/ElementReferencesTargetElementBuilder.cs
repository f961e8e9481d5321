namespace SOLVETRO.WelraVio
{
	
	/// <summary>
	/// Helper class for creating ElementReferencesTargetElement links. This class can be used from either generated or custom code.
	/// </summary>
	public static class ElementReferencesTargetElementBuilder
	{
		#region CanAcceptSource
		/// <summary>
		/// Determines whether the suggested ModelElement can accept this as the source of a ElementReferencesTargetElement link.
		/// </summary>
		/// <param name="candidate">Element to connect to (source). Null is allowed and returns false.</param>
		/// <returns>true if the candidate can accept the connection</returns>
		public static bool CanAcceptSource(Microsoft.VisualStudio.Modeling.ModelElement candidate)
		{
			#region Check link creation
			// A null candidate is rejected rather than thrown on, so a drag over empty space
			// simply reports no connection.
			if (candidate == null)
			{
				return false;
			}
			else if (candidate is Element)
			{
				// Any Element, including subclasses, can be the source; all other model elements
				// fall through to false.
				return true;
			}
			#endregion
			return false;
		}
		#endregion // CanAcceptSource

		#region CanAcceptTarget
		/// <summary>
		/// Determines whether the suggested ModelElement can accept this as the target of a ElementReferencesTargetElement link.
		/// </summary>
		/// <param name="candidate">Element to connect to (target). Null is allowed and returns false.</param>
		/// <returns>true if the candidate can accept the connection</returns>
		public static bool CanAcceptTarget(Microsoft.VisualStudio.Modeling.ModelElement candidate)
		{
			#region Check link creation
			// Mirrors CanAcceptSource: a null target is rejected without throwing.
			if (candidate == null)
			{
				return false;
			}
			else if (candidate is Element)
			{
				return true;
			}
			#endregion
			return false;
		}
		#endregion // CanAcceptTarget

		#region CanAcceptSourceAndTarget
		/// <summary>
		/// Determines whether the suggested ModelElements can accept this as the source and target of a ElementReferencesTargetElement link.
		/// </summary>
		/// <param name="candidateSource">Element to connect to (source). Throws an exception when null.</param>
		/// <param name="candidateTarget">Element to connect to (target). Null is allowed; only the source is then checked.</param>
		/// <returns>true if the candidate can accept the connection</returns>
		public static bool CanAcceptSourceAndTarget(Microsoft.VisualStudio.Modeling.ModelElement candidateSource, Microsoft.VisualStudio.Modeling.ModelElement candidateTarget)
		{
			// A null source is tolerated only when the target is also null; a target without a
			// source is treated as a caller error.
			if (candidateSource == null)
			{
				if (candidateTarget != null)
				{
					throw new System.ArgumentNullException("candidateSource");
				}
				return false; // Don't require both
			}
			bool acceptSource = CanAcceptSource(candidateSource);
			// While the user is still choosing a target, the answer depends on the source alone,
			// so a null target returns the source result.
			if (!acceptSource ||
				candidateTarget == null)
			{
				return acceptSource;
			}
			
			// Both ends must be Element, so an Element may reference itself or any other Element.
			if (candidateSource is Element && candidateTarget is Element)
			{
				return true;
			}
			return false;
		}
		#endregion // CanAcceptSourceAndTarget
		
		#region Connect
		/// <summary>
		/// Instantiate the ElementReferencesTargetElement link. The return value is not included in the model - the caller must call Add.
		/// </summary>
		/// <param name="source">Element to connect to (source). Throws an ArgumentNullException when null.</param>
		/// <param name="target">Element to connect to (target). Throws an ArgumentNullException when null.</param>
		/// <returns>An instance of ElementReferencesTargetElement. Throws an exception if a link cannot be created based on the source and target availability.</returns>
		public static Microsoft.VisualStudio.Modeling.ElementLink Connect(Microsoft.VisualStudio.Modeling.ModelElement source, Microsoft.VisualStudio.Modeling.ModelElement target)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}
			if (target == null)
			{
				throw new System.ArgumentNullException("target");
			}
			// Repeats the checks on the non-null pair, so this method throws whenever the
			// drag-time check would have said no.
			if (CanAcceptSourceAndTarget(source, target))
			{
				if (source is Element && target is Element)
				{
					Element sourceRole = (Element)source;
					Element targetRole = (Element)target;
					// The link is created in the store of its role players; this method does not
					// add it to any container.
					Microsoft.VisualStudio.Modeling.ElementLink link = new ElementReferencesTargetElement(sourceRole, targetRole);
					// Only link classes that declare a name property get a generated unique name;
					// unnamed links skip this step.
					if (Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(link)) // Set name so that it's unique in the container.
					{
						Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(link);
					}
					return link;
				}
			}
			// Reached only when CanAcceptSourceAndTarget and the type test disagree, which the
			// current rules never allow.
			System.Diagnostics.Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
			throw new System.InvalidOperationException();
		}
		#endregion // Connect
	}
}
