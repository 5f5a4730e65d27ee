/*
 * Exposes expense categories over HTTP as list, get, create, update and delete actions. Each
 * action passes its arguments unchanged to the injected application service and returns that
 * service's task without awaiting it. The controller adds only routing, API versioning and the
 * sign-in requirement. Paging, validation and persistence all happen behind the interface.
 */
using RenneVel.GeneralLedger.Expense;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    /// <summary>
    /// Because the class implements IExpenseCategoryAppService, the compiler requires one public
    /// action for every member of that interface.
    /// </summary>
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/ExpenseCategory")]
    [ApiVersion("1.0", Deprecated = false)]
    public class ExpenseCategoryController : GeneralLedgerController, IExpenseCategoryAppService
    {
        /// <summary>
        /// This is the only state the controller holds, and every action delegates to it.
        /// </summary>
        private readonly IExpenseCategoryAppService ExpenseCategoryAppService;

        public ExpenseCategoryController(IExpenseCategoryAppService expenseCategoryAppService)
        {
            ExpenseCategoryAppService = expenseCategoryAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<ExpenseCategoryDto>>> GetListAsync(ExpenseCategoryGetListDto input) => ExpenseCategoryAppService.GetListAsync(input);

        /// <summary>
        /// The :Guid route constraint means an id segment that is not a GUID matches no route, so
        /// such a request never reaches this action.
        /// </summary>
        [HttpGet("{id:Guid}")]
        public Task<ResultDto<ExpenseCategoryDto>> GetAsync(Guid id) => ExpenseCategoryAppService.GetAsync(id);

        [HttpPost]
        public Task<ResultDto<ExpenseCategoryDto>> CreateAsync(CreateExpenseCategoryDto input) => ExpenseCategoryAppService.CreateAsync(input);

        [HttpPut("{id:Guid}")]
        public Task<ResultDto<ExpenseCategoryDto>> UpdateAsync(Guid id, UpdateExpenseCategoryDto input) => ExpenseCategoryAppService.UpdateAsync(id, input);

        [HttpDelete("{id:Guid}")]
        public Task<ResultDto> DeleteAsync(Guid id) => ExpenseCategoryAppService.DeleteAsync(id);
    }
}
